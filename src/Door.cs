/*
 * Opening moves the object by m_OpenOffset and closing moves it back; m_IsOpen makes a repeated
 * Open or Close do nothing.
 */
using UnityEngine;

public class Door : MonoBehaviour
{
	public Vector3 m_OpenOffset;
	private bool m_IsOpen;

	public void Open() {
		if(!m_IsOpen) {
			transform.position = transform.position + m_OpenOffset;
			m_IsOpen = true;
		}
	}

	public void Close() {
		if(m_IsOpen) {
			transform.position = transform.position - m_OpenOffset;
			m_IsOpen = false;
		}
	}
}
