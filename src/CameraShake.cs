using UnityEngine;

/// <summary>
/// Shakes the camera it sits on. CancelShake stops a shake and puts the camera back where it
/// started.
/// </summary>
public class CameraShake : MonoBehaviour {
	public float shakeTime;

	private Vector3 myStartPos;

	void Awake () {
		myStartPos = transform.position;
	}

	public void Shake(float amount) {
		iTween.ShakePosition(gameObject, new Vector3(amount, amount, 0), shakeTime);
	}
	public void CancelShake() {
		// A shake stopped part way would leave the camera off its start position.
		iTween.Stop(gameObject);
		transform.position = myStartPos;
	}
}
