/*
 * Maps the car's real speed to audio pitch each frame: mid at speed, max at fastSpeed, min at
 * slowSpeed.
 */
using UnityEngine;

public class CarMotorPitching : MonoBehaviour {

	public MultiNodeCarMovement car;
	public float min;
	public float mid;
	public float max;

	private AudioSource source;

	// Use this for initialization
	void Start () {
		source = GetComponent<AudioSource>();
	
	}
	
	// Update is called once per frame
	void LateUpdate () {
		
		float value = mid;
		
		if (car.GetRealSpeed() > car.speed)
		{
			// Linear: mid 1, max 2, speed 10, fastSpeed 20, real 15 gives pitch 1.5.
			value += ((car.GetRealSpeed() - car.speed ) / (car.fastSpeed - car.speed)) * (max - mid);	
		}
		else if (car.GetRealSpeed() < car.speed)
		{
			value -=((car.speed - car.GetRealSpeed())/ (car.speed - car.slowSpeed)) * (mid - min);
		}	
		source.pitch = value;
	}
}
