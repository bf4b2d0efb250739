/*
 * Opens the attached Door and plays this object's audio when triggered.
 */
using UnityEngine;

public class DoorEventTriggerAction : EventTriggerAction
{			
	void Awake() {}

	public override void Trigger() {
		gameObject.GetComponent<Door>().Open();
		audio.Play();
	}
}
