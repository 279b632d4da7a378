using UnityEngine;

/// <summary>
/// The touch and the wheel menu: the level chosen on either reaches the car, and the race ends on
/// whichever menu the scene has.
/// </summary>
public abstract class UIController : MonoBehaviour {

	public static string dificultySelected;

	public abstract void EndGame();
}
