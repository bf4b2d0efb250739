/*
 * After StartDriving, each Update moves the object forward by m_Speed units per second, scaled by
 * deltaTime.
 */
using UnityEngine;

public class Metro : MonoBehaviour
{
	public float m_Speed;
	private bool m_IsDriving;

	public void StartDriving() {
		m_IsDriving = true;
	}

	private void Update() {
		if(m_IsDriving) {
			transform.position = transform.position + transform.forward * (m_Speed * Time.deltaTime);
		}
	}
}
