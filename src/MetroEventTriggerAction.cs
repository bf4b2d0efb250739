/*
 * When triggered, switches on every child light, starts the Metro driving, and plays the child
 * audio. It also opens the assigned door, hides the wall's renderer and activates the crashing
 * metro object.
 */
using UnityEngine;

public class MetroEventTriggerAction : EventTriggerAction
{			
	private Metro m_Metro;
	private Light[] m_HeadLights;
	public Door m_Door;
	public GameObject m_CrashingMetro;
	public GameObject m_WallHide;
	private AudioSource m_AudioSource;

	private void Awake() {
		m_Metro = gameObject.GetComponent<Metro>();
		// Child lights and audio are looked up once here.
		m_HeadLights = gameObject.transform.GetComponentsInChildren<Light>();
		m_AudioSource = gameObject.transform.GetComponentInChildren<AudioSource>();
	}

	public override void Trigger() {
		for(int i = 0; i < m_HeadLights.Length; ++i) {
			m_HeadLights[i].enabled = true;
		}


		m_Metro.StartDriving();

		m_AudioSource.Play();
		m_Door.Open();
		m_WallHide.renderer.enabled = false;
		m_CrashingMetro.SetActive(true);
	}
}
