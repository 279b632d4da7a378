using UnityEngine;

public class LerpScale : MonoBehaviour {

	public Vector3 targetScale = Vector3.one;
	public float speed = 1.0f;
	
	// Update is called once per frame
	void Update () {
	
		// Closes deltaTime*speed of the remaining gap each frame, easing out.
		transform.localScale = Vector3.Lerp(transform.localScale, targetScale, Time.deltaTime * speed);
	}
}
