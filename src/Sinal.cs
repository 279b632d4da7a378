/*
 * Swaps this object's material texture to the next array entry every delay seconds, wrapping back
 * to the first.
 */
using UnityEngine;

public class Sinal : MonoBehaviour {

	public Texture2D[] textures;
	public float delay = 1f;

	private int textureCounter;
	
	public void Start() {
		InvokeRepeating("CycleTextures", delay, delay);
	}
	
	public void CycleTextures() {
		// The counter starts at 0, so with three textures the first swap shows index 1, then 2,
		// then 0.
		textureCounter = ( textureCounter + 1 ) % textures.Length;
		renderer.material.mainTexture = textures[textureCounter];
   }
}
