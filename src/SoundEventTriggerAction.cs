/*
 * Plays the assigned clip at this object's position through the player's SoundManager when
 * triggered.
 */
using UnityEngine;

public class SoundEventTriggerAction : EventTriggerAction
{		
	public AudioClip m_AudioClip;

	public override void Trigger() {
		GameObject.FindGameObjectWithTag("OVRPlayerController").GetComponent<SoundManager>().Play(m_AudioClip, gameObject.transform.position, 1.0f);
	}
}
