/*
 * Shows a subtitle on the tagged text object after an optional wait, then clears it in Update once
 * its duration has elapsed.
 */
using UnityEngine;
using System.Collections;

public class SubtitleManager : MonoBehaviour {
	private GameObject m_Text;

	private float m_CurrentTime;
	private float m_Duration;

	public void Set(string a_Text, float a_WaitSeconds = 0.0f, float a_Duration = -1.0f) {
		StartCoroutine(SetRoutine(a_Text, a_WaitSeconds, a_Duration));
	}

	public IEnumerator SetRoutine(string a_Text, float a_WaitSeconds = 0.0f, float a_Duration = -1.0f) {
		if(a_Duration < 0.0f) {
			// A negative duration means one second per ten characters, so a 20-character line
			// lasts 2 seconds.
			a_Duration = a_Text.Length / 10.0f;
		}

		if(a_WaitSeconds > 0.0f) {
			yield return new WaitForSeconds(a_WaitSeconds);
		}
		print("Set our message");
		m_Text.guiText.text = a_Text;
		m_CurrentTime = 0.0f;
		m_Duration = a_Duration;
	}

	private void Start() {
		m_Text = GameObject.FindGameObjectWithTag("SubtitlesText");
	}

	private void Update() {
		if(m_CurrentTime < m_Duration) {
			print("Updating " + m_CurrentTime);
			m_CurrentTime += Time.deltaTime;
		} 
		else {
			// Also runs while no subtitle is showing, keeping the text empty on every frame.
			m_Duration = 0.0f;
			m_Text.guiText.text = "";
		}
	}

}
