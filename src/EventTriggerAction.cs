/*
 * Base action with an empty Trigger, which the trigger subclasses override.
 */
using UnityEngine;

public class EventTriggerAction : MonoBehaviour
{		
	void Awake() {}

	public virtual void Trigger() {}
}
