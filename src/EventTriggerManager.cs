/*
 * Each frame, checks every EventTrigger-tagged object against the player's position and facing,
 * and fires those whose conditions hold. Start gathers the triggers once and makes the player's
 * collider ignore their spheres, so the spheres act only as raycast targets. A trigger that has
 * fired is skipped for good if it is one-shot; otherwise it only ticks its cooldown until it
 * clears.
 */
using UnityEngine;

public class EventTriggerManager : MonoBehaviour
{		
	private Player m_Player;
	private EventTrigger[] m_Triggers;
	private int m_AmountOfTriggers;

	private void Awake() {
		m_Triggers = null;
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		m_Player = player.GetComponent<Player>();
	}

	private void Start() 
	{
		UnityEngine.GameObject[] triggerObjects =  UnityEngine.GameObject.FindGameObjectsWithTag ("EventTrigger");

		// The array is filled once, so triggers tagged after Start are never evaluated.
		m_AmountOfTriggers = triggerObjects.Length;
		m_Triggers = new EventTrigger[m_AmountOfTriggers];
		for(int i = 0; i < triggerObjects.Length; ++i) {
			m_Triggers[i] = triggerObjects[i].GetComponent<EventTrigger>();
			UnityEngine.SphereCollider collider = m_Triggers[i].GetComponent<UnityEngine.SphereCollider>();
			UnityEngine.Physics.IgnoreCollision(m_Player.GetCollider(), collider);
		}
	}

	private void Update() 
	{
		for(int i = 0; i < m_AmountOfTriggers; ++i) {
			EvaluateTrigger(i);
		}
	}

	private void EvaluateTrigger(int a_TriggerIndex) 
	{
		EventTrigger trigger = m_Triggers[a_TriggerIndex];
		if(trigger.m_IsTriggered) {
			if(trigger.m_TriggerOnce) {
				return;
			} else {
				trigger.HandleCooldown();
			}
			return;
		}

		UnityEngine.Vector3 playerPosition = m_Player.GetPosition();
		UnityEngine.Vector3 triggerPosition = trigger.GetPosition();
		float distance = UnityEngine.Vector3.Distance(playerPosition, triggerPosition);

		// Range is measured centre to centre: a player 4 units away fires a trigger with range 5.
		if(distance <= trigger.m_Range)
		{
			if(trigger.m_RequiresBeingLookAt)
			{
				UnityEngine.Vector3 playerToTrigger = triggerPosition - playerPosition;
				UnityEngine.Vector3 playerForward = m_Player.GetForward();
				float angle = UnityEngine.Vector3.Angle(playerToTrigger, playerForward);
				// The comparison is strict, so with a 30-degree limit a trigger exactly 30 degrees
				// off is ignored.
				if(angle < trigger.m_MaxAngleDifference)
				{
					UnityEngine.Ray ray = m_Player.GetRay();
					UnityEngine.RaycastHit hit;
					// Only a hit on this trigger's own sphere counts, so a nearer trigger
					// blocks it.
					if(UnityEngine.Physics.SphereCast(ray, trigger.m_Range - trigger.m_SphereCollider.radius, out hit, trigger.m_Range, 1 << UnityEngine.LayerMask.NameToLayer("EventTriggerLayer")))
					{
						if(hit.collider == trigger.m_SphereCollider)
						{
							trigger.Trigger();
						}
					}
				}
			}
			else
			{
				trigger.Trigger();
			}
		}
	}
}
