using UnityEngine;

public class LerpToPosition : MonoBehaviour {

	public Vector3 targetPosition = Vector3.zero;
	public float speed = 1.0f;
	
	// Update is called once per frame
	void Update () {
	
		// Closes deltaTime*speed of the remaining gap each frame, easing out.
		transform.localPosition = Vector3.Lerp(transform.localPosition, targetPosition, Time.deltaTime * speed);
	}
}
