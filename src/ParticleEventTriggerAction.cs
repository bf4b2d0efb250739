/*
 * Starts the attached particle system when triggered.
 */
using UnityEngine;

public class ParticleEventTriggerAction : EventTriggerAction
{			
	public override void Trigger() {
		particleSystem.Play();
	}
}
