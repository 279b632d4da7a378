using UnityEngine;

/// <summary>
/// Runs the timed race: its clock, the coins, and the sounds of the pick-ups.
/// </summary>
public class Gameplay : MonoBehaviour {

	private static Gameplay instance;
	public static Gameplay Instance
	{
		get { return instance; }
	}

	public MultiNodeCarMovement car;
	public UIController menu;

	public AudioClip coinSound;
	public AudioClip moreSpeedSound;
	public AudioClip lessSpeedSound;
	public AudioClip moreTimeSound;
	public AudioClip lessTimeSound;

	public int coins;
	/// <summary>
	/// Seconds that a race lasts, and that a time pick-up adds or takes.
	/// </summary>
	public float raceTime = 30.0f;
	public float timeBonus = 5.0f;
	public float timeLeft;

	private bool racing;

	void Awake () {
		if(instance != null)
			GameObject.Destroy(this);
		else
			instance = this;
	}

	void Update () {
		if(racing)
		{
			timeLeft -= Time.deltaTime;
			if(timeLeft <= 0.0f)
				EndGame();
		}
	}

	public void _StartGame()
	{
		coins = 0;
		timeLeft = raceTime;
		car.stopped = false;
		racing = true;
	}

	/// <summary>
	/// The car goes back to its start and stops, and the menu comes back with the coins.
	/// </summary>
	public void EndGame()
	{
		racing = false;
		car.Reset();
		menu.EndGame();
	}

	public void OnCoinCollected()
	{
		coins++;
	}

	public void OnTimeIncrement()
	{
		timeLeft += timeBonus;
	}

	public void OnTimeDecrement()
	{
		timeLeft -= timeBonus;
	}
}
