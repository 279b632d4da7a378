/*
 * Streams the default webcam onto this object's material until destroyed.
 */
using UnityEngine;

public class Webcam : MonoBehaviour {

	private WebCamTexture tex;

	void Start () {
		tex = new WebCamTexture();
		renderer.material.mainTexture = tex;
		tex.Play();
	}

	void OnDestroy () {
		tex.Stop();
	}
	
}
