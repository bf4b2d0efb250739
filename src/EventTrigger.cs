/*
 * Holds one proximity trigger's settings: range, look-angle limit, cooldown and one-shot flag, all
 * read by EventTriggerManager each frame. On Awake it caches its SphereCollider and takes its
 * action from m_EventTriggerObject, fetching the EventTriggerAction subclass that matches
 * m_EventTriggerType. Trigger marks it fired and runs that action. HandleCooldown then clears the
 * fired flag once the cooldown has elapsed.
 */
using UnityEngine;

public class EventTrigger : MonoBehaviour
{		
	public enum EventTriggerType
	{
		PointLightTrigger,
		SoundTrigger,
		ParticleTrigger,
		MetroTrigger,
		DoorTrigger,
		DoorCloseTrigger
	}

	public SphereCollider m_SphereCollider {
		get {
			return _m_SphereCollider;
		}
	}
	private SphereCollider _m_SphereCollider;

	public EventTriggerAction m_EventTriggerAction {
		get {
			return _m_EventTriggerAction;
		}
	}
	private EventTriggerAction _m_EventTriggerAction;

	public float m_MaxAngleDifference;
	public float m_Range;
	public bool m_IsTriggered;
	public bool m_TriggerOnce;
	public bool m_RequiresBeingLookAt;
	public float m_TriggerCooldown;
	private float m_TriggerCurrentCooldown;

	public EventTriggerType m_EventTriggerType;
	public GameObject m_EventTriggerObject;

	private void Awake() 
	{
		_m_SphereCollider = GetComponent<SphereCollider>();

		GetTriggerAction();
	}

	/// <summary>
	/// If the object is missing, or lacks the matching component, this logs an error and leaves the
	/// action null.
	/// </summary>
	private void GetTriggerAction() 
	{
		if(m_EventTriggerObject == null) {
			Debug.LogError(gameObject.name + " has no TriggerObject assigned.");
		} else{
			switch(m_EventTriggerType) {
			case EventTriggerType.PointLightTrigger :
				_m_EventTriggerAction = m_EventTriggerObject.GetComponent<LightEventTriggerAction>();
				break;
			case EventTriggerType.ParticleTrigger :
				_m_EventTriggerAction = m_EventTriggerObject.GetComponent<ParticleEventTriggerAction>();
				break;
			case EventTriggerType.SoundTrigger :
				_m_EventTriggerAction = m_EventTriggerObject.GetComponent<SoundEventTriggerAction>();
				break;
			case EventTriggerType.MetroTrigger :
				_m_EventTriggerAction = m_EventTriggerObject.GetComponent<MetroEventTriggerAction>();
				break;
			case EventTriggerType.DoorTrigger :
				_m_EventTriggerAction = m_EventTriggerObject.GetComponent<DoorEventTriggerAction>();
				break;
			case EventTriggerType.DoorCloseTrigger :
				_m_EventTriggerAction = m_EventTriggerObject.GetComponent<DoorShutEventTriggerAction>();
				break;
			}

			// Also catches a component of the wrong subtype, since GetComponent returns null when
			// the requested type is absent.
			if(m_EventTriggerAction == null) {
				Debug.LogError(gameObject.name + "'s TriggerObject has no / an incorrect TriggerAction assigned.");	
			}
		}
	}

	public void HandleCooldown()
	{
		// Accumulates frame time; with a 2-second cooldown at 0.5 s per frame, the flag clears on
		// the fourth call.
		m_TriggerCurrentCooldown += UnityEngine.Time.deltaTime;
		if(m_TriggerCurrentCooldown >= m_TriggerCooldown) {
			m_TriggerCurrentCooldown = 0.0f;
			m_IsTriggered = false;
		}
	}

	public Vector3 GetPosition()
	{
		return gameObject.transform.position;
	}

	public void Trigger()
	{
		// Resetting the timer here makes each cooldown start from the moment the trigger fires.
		m_TriggerCurrentCooldown = 0;
		m_IsTriggered = true;
		m_EventTriggerAction.Trigger();
	}

	void OnDrawGizmosSelected()
	{
		UnityEngine.Gizmos.DrawWireSphere(gameObject.transform.position, m_Range);
	}
}
