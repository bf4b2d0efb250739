using UnityEngine;

public class Player : MonoBehaviour
{
	// Nothing else in the level starts the random voices that the ending stops.
	private void Start() {
		GameObject.FindGameObjectWithTag("OVRPlayerController").GetComponent<SoundManager>().StartRandomVoices();
	}

	public Collider GetCollider() {
		return GetComponent<Collider>();
	}

	public Vector3 GetPosition() {
		return transform.position;
	}

	public Vector3 GetForward() {
		return transform.forward;
	}

	public Ray GetRay() {
		return new Ray(transform.position, transform.forward);
	}
}
