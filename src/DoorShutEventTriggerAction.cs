/*
 * Closes the attached Door, plays a closing sound at its position, and stops the player's random
 * voices. After a timed delay it closes the eyes on the main cameras and then loads the opening
 * level.
 */
using UnityEngine;

public class DoorShutEventTriggerAction : EventTriggerAction
{			
	void Awake() {
		m_IsTiming = false;
		m_Timer = 0.0f;
	}

	public override void Trigger() {
		gameObject.GetComponent<Door>().Close();
		GameObject.FindGameObjectWithTag("OVRPlayerController").GetComponent<SoundManager>().Play("door_close", this.transform.position, 1.0f);
		GameObject.FindGameObjectWithTag("OVRPlayerController").GetComponent<SoundManager>().StopRandomVoices();
		UnityEngine.GameObject[] cameraObjects = UnityEngine.GameObject.FindGameObjectsWithTag("MainCamera");

		m_Eyes = new Eyes[cameraObjects.Length];
		for(int i = 0; i < cameraObjects.Length; ++i) {
			m_Eyes[i] = cameraObjects[i].GetComponent<Eyes>();
		}
		// Update counts up from here: the eyes close once past 8 seconds, and the level loads once
		// past 16 seconds.
		m_IsTiming = true;
		m_Timer = 0.0f;
	}

	private void Update() {
		if(m_IsTiming) {
			m_Timer += Time.deltaTime;

			if(m_Timer > 8.0f) {	
				// Runs on every frame after 8 seconds, not just once.
				for(int i = 0; i < 2; ++i) {
					m_Eyes[i].CloseEyes();
				}
			}

			if(m_Timer > 16.0f) {
				Application.LoadLevel("Opening");
			}

		}
	}

	private bool m_IsTiming;
	private float m_Timer;
	private Eyes[] m_Eyes;
}
