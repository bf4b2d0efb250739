/*
 * Plays sounds at world points and loads named clips from the Sounds resource folder. Start loads
 * six voice clips, and StartRandomVoices and StopRandomVoices switch a loop in Update. That loop
 * plays those clips one after another at random spots near this object.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundManager : MonoBehaviour {

	private bool m_RandomSounds;
	private float m_SoundDelta;

	private int m_SoundIterator;
	private AudioClip[] m_RandomClip = new AudioClip[6];

	public AudioClip Play(string a_ClipName, Vector3 a_Position, float a_Volume = 1.0f ) {
		AudioClip clip = (AudioClip)Resources.Load("Sounds/" + a_ClipName, typeof(AudioClip));
		// A clip that is not ready is skipped silently but still returned.
		if(clip.isReadyToPlay) {
			AudioSource.PlayClipAtPoint(clip, a_Position, a_Volume);
			
		}

		return clip;
	}

	public AudioClip Play(AudioClip a_Clip, Vector3 a_Position, float a_Volume = 1.0f) {
		if(a_Clip.isReadyToPlay) {
			AudioSource.PlayClipAtPoint(a_Clip, a_Position, a_Volume);
		}
		
		return a_Clip;
	}

	public AudioClip Load(string a_ClipName, float a_Volume = 1.0f) {
		return (AudioClip)Resources.Load("Sounds/" + a_ClipName, typeof(AudioClip));
	}

	public void Start() {
		m_RandomClip[0] = Load("idiot_01");
		m_RandomClip[1] = Load("idiot_02");
		m_RandomClip[2] = Load("evil_laugh_01");
		m_RandomClip[3] = Load("evil_laugh_02");
		m_RandomClip[4] = Load("evil_laugh_03");
		m_RandomClip[5] = Load("evil_laugh_04");
	}

	public void StopRandomVoices() {
		m_RandomSounds = false;
	}

	public void StartRandomVoices() {
		m_RandomSounds = true;
	}

	private void Update() {
		if(m_RandomSounds) {
			// The next clip waits until the previous clip's length has elapsed since it started.
			if(m_SoundDelta > m_RandomClip[m_SoundIterator].length) {
				int prevIt = m_SoundIterator;
				// Draws again until the index changes, so the same clip never plays twice in a
				// row.
				while(prevIt == m_SoundIterator) {
					m_SoundIterator = Random.Range(0, m_RandomClip.Length);
				}
				// Each voice is offset up to 3 units on X and Z and played at half volume.
				Play(m_RandomClip[m_SoundIterator], transform.position + new Vector3(Random.Range(-3.0f, 3.0f), 0.0f, Random.Range(-3.0f, 3.0f)), 0.5f);
				m_SoundDelta = 0.0f;
			}

			m_SoundDelta += Time.deltaTime;
		}
	}
}
