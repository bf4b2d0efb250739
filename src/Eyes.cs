/*
 * Closing the eyes turns off the Camera on the same object.
 */
using UnityEngine;

public class Eyes : MonoBehaviour
{
	public void CloseEyes() {
		GetComponent<Camera>().enabled = false;
	}
}
