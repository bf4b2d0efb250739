/*
 * Turns on the attached Light and shows a subtitle through the tagged SubtitleManager when
 * triggered.
 */
using UnityEngine;

public class LightEventTriggerAction : EventTriggerAction
{			
	public override void Trigger() {
		gameObject.GetComponent<Light>().enabled = true;
		SubtitleManager subtitleManager = GameObject.FindGameObjectWithTag("SubtitlesManager").GetComponent<SubtitleManager>();
		subtitleManager.Set("Where are you going?");
	}
}
