/*
 * Runs a menu of side-by-side panels from joystick or keyboard input, and switches between that
 * menu and gameplay. Update turns the advance and return buttons into single presses with a shared
 * cooldown. Advance and Return then move a step index from 0 to 5. Steps 0 to 3 slide the panel
 * grid one cell, and step 4 reads the stick to pick a difficulty and fades into the game. EndGame
 * resets the index and fades back to the menu with the score shown, and every scene element is
 * looked up by name through ComponentTracker.
 */
using UnityEngine;
using System.Collections;
using AnimationOrTween;

public class WheelUIController : UIController {

	/// <summary>
	/// Values written to dificultySelected by Advance at step 4, chosen from the Horizontal axis.
	/// </summary>
	public struct Dificulties {
		public const string facil = "facil";
		public const string medio = "medio";
		public const string dificil = "dificil";
	};
	
	private static WheelUIController instance;

	public static WheelUIController Instance {
		get { return WheelUIController.instance; }
	}

	/// <summary>
	/// A second instance destroys only this component, not its GameObject, so the first one stays
	/// as Instance.
	/// </summary>
	private void InitializeSingleton() {
		if (WheelUIController.instance != null)
			Object.Destroy(this);
		else
			WheelUIController.instance = this;
	}
	
	private void Awake() {
		InitializeSingleton ();
	}
	
	public AudioClip gameTheme;
	public AudioClip menuTheme;
	public AudioClip buttonSound;

	/// <summary>
	/// Menu step from 0 to 5; Advance and Return ignore step 5, which is set once the game starts.
	/// </summary>
	private int window;
	public float navigationDelay = 0.5f;
	public float fadeSpeed = 0.5f;

	/// <summary>
	/// Remaining cooldown in seconds; it keeps falling below zero, and any value at or below zero
	/// allows the next press.
	/// </summary>
	private float _navigationDelay;

	/// <summary>
	/// Latch so a held button acts once; it clears on the first frame the button is released.
	/// </summary>
	private bool advancing;
	private bool returning;

	/// <summary>
	/// Dead zone on the Horizontal axis; values from -0.5 to 0.5 select the middle option.
	/// </summary>
	private float dificultSelectTrigger = 0.5f;

	private ComponentTracker tracker;

	void Start () {
		tracker = ComponentTracker.Instance;
		_navigationDelay = 0;
		// Return does nothing at steps 0 and 1, so the menu cannot go back from here.
		window = 1;
	}
	
	void Update ()
	{
		// The axis must read exactly 1, so a partial press does not count; key A also advances,
		// but return has no key.
		if (Input.GetAxis ("JoystickA") == 1 || Input.GetKeyDown (KeyCode.A))
		{
			if (!advancing && _navigationDelay <= 0)
			{
				Advance();
				advancing = true;
				_navigationDelay = navigationDelay;
				AudioSource.PlayClipAtPoint (buttonSound, ComponentTracker.Instance.GetObject ("AudioListener").transform.position);
			}
		} else {
			advancing = false;
		}

		if (Input.GetAxis ("JoystickX") == 1)
		{
			if (!returning && _navigationDelay <= 0)
			{
				Return();
				returning = true;
				_navigationDelay = navigationDelay;
				AudioSource.PlayClipAtPoint (buttonSound, ComponentTracker.Instance.GetObject ("AudioListener").transform.position);
			}
		} else {
			returning = false;
		}
		// Counts down every frame, so a new press is accepted once navigationDelay seconds have
		// passed.
		_navigationDelay -= Time.deltaTime;

		// The option the stick points at is scaled to 1.1 and the others to 0.5; for example, an
		// axis value of -0.8 enlarges Facil and 0.3 enlarges Medio.
		if (window == 4) {
			if (Input.GetAxis("Horizontal") < -dificultSelectTrigger) {
				tracker.GetElement<LerpScale>("DificultySelect_Facil_Sprite").targetScale = Vector3.one * 1.1f;
				tracker.GetElement<LerpScale>("DificultySelect_Medio_Sprite").targetScale = Vector3.one * 0.5f;
				tracker.GetElement<LerpScale>("DificultySelect_Dificil_Sprite").targetScale = Vector3.one * 0.5f;
			} else if (Input.GetAxis("Horizontal") > dificultSelectTrigger) {
				tracker.GetElement<LerpScale>("DificultySelect_Facil_Sprite").targetScale = Vector3.one * 0.5f;
				tracker.GetElement<LerpScale>("DificultySelect_Medio_Sprite").targetScale = Vector3.one * 0.5f;
				tracker.GetElement<LerpScale>("DificultySelect_Dificil_Sprite").targetScale = Vector3.one * 1.1f;
			} else {
				tracker.GetElement<LerpScale>("DificultySelect_Facil_Sprite").targetScale = Vector3.one * 0.5f;
				tracker.GetElement<LerpScale>("DificultySelect_Medio_Sprite").targetScale = Vector3.one * 1.1f;
				tracker.GetElement<LerpScale>("DificultySelect_Dificil_Sprite").targetScale = Vector3.one * 0.5f;
			}
		}
	}

	private void Advance()
	{
		switch (window)
		{
		case 0:
			NextWindow();
			window++;
			break;
		case 1:
			NextWindow();
			window++;
			break;
		case 2:
			NextWindow();
			window++;
			break;
		case 3:
			NextWindow();
			window++;
			break;
		case 4:
			// Uses the same thresholds as the highlight in Update, so the stored difficulty
			// matches the enlarged sprite.
			if (Input.GetAxis("Horizontal") < -dificultSelectTrigger) {
				WheelUIController.dificultySelected = Dificulties.facil;
			} else if (Input.GetAxis("Horizontal") > dificultSelectTrigger) {
				WheelUIController.dificultySelected = Dificulties.dificil;
			} else {
				WheelUIController.dificultySelected = Dificulties.medio;
			}
			StartCoroutine(IEnterGameTransition());
			// Moving to step 5 right away blocks all navigation while the transition and the game
			// run.
			window++;
			break;
		case 5:
			break;
		}
	}

	private void Return()
	{
		switch (window)
		{
		case 0:
			break;
		case 1:
			break;
		case 2:
			PreviousWindow();
			window--;
			break;
		case 3:
			PreviousWindow();
			window--;
			break;
		case 4:
			PreviousWindow();
			window--;
			break;
		case 5:
			break;
		}

	}

	/// <summary>
	/// Targets one UIGrid cell width left of the grid's current local position; for example, x 0
	/// with cellWidth 800 gives -800.
	/// </summary>
	private void NextWindow()
	{
		LerpToPosition panelsLerpPosition = tracker.GetElement<LerpToPosition> ("Panels_Grid");
		panelsLerpPosition.targetPosition = new Vector3 (panelsLerpPosition.transform.localPosition.x - panelsLerpPosition.gameObject.GetComponent<UIGrid>().cellWidth,
		                                                 panelsLerpPosition.transform.localPosition.y, 
		                                                 panelsLerpPosition.transform.localPosition.z);
	}
	/// <summary>
	/// Same as NextWindow but one cell width to the right.
	/// </summary>
	private void PreviousWindow()
	{
		LerpToPosition panelsLerpPosition = tracker.GetElement<LerpToPosition> ("Panels_Grid");
		panelsLerpPosition.targetPosition = new Vector3 (panelsLerpPosition.transform.localPosition.x + panelsLerpPosition.gameObject.GetComponent<UIGrid>().cellWidth,
		                                                 panelsLerpPosition.transform.localPosition.y, 
		                                                 panelsLerpPosition.transform.localPosition.z);
	}

	/// <summary>
	/// Fades to opaque, then hides the menu, starts the game and swaps the music while the screen
	/// is covered, and fades back out.
	/// </summary>
	IEnumerator IEnterGameTransition () {
		UIPanel fadePanel = tracker.GetElement <UIPanel> ("Fade_Panel");
		// fadeSpeed is the alpha gained per second, so at 0.5 each fade lasts about two seconds.
		for (float i = 0; i < 1; i += Time.deltaTime * fadeSpeed) {
			fadePanel.alpha = i;
			yield return new WaitForEndOfFrame();
		}
		tracker.GetElement <UIPanel> ("Main_Panel").alpha = 0;
		tracker.GetElement <UIPanel> ("Background_Panel").alpha = 0;
		Gameplay.Instance._StartGame();
		ComponentTracker.Instance.GetObject ("AudioListener").audio.clip = gameTheme;
		ComponentTracker.Instance.GetObject ("AudioListener").audio.Play ();
		tracker.GetElement <AudioSource> ("CarPitching").Play ();
		for (float i = 0; i < 1; i += Time.deltaTime * fadeSpeed) {
			fadePanel.alpha = 1 - i;
			yield return new WaitForEndOfFrame();
		}
	}

	public override void EndGame()
	{
		// Step 0 matches the grid reset to the origin in ILeaveGameTransiction, so Advance starts
		// again from the first panel.
		window = 0;
		StartCoroutine (ILeaveGameTransiction ());
	}

	IEnumerator ILeaveGameTransiction() {
		UIPanel fadePanel = tracker.GetElement <UIPanel> ("Fade_Panel");
		tracker.GetElement <LerpToPosition> ("Panels_Grid").targetPosition = Vector3.zero;
		for (float i = 0; i < 1; i += Time.deltaTime * fadeSpeed) {
			fadePanel.alpha = i;
			yield return new WaitForEndOfFrame();
		}
		// Coins are shown as four zero-padded digits; for example, 37 becomes 0037.
		tracker.GetElement <UILabel> ("Ranking_Pontos_Label").text = string.Format ("{0:D4}", Gameplay.Instance.coins);
		tracker.GetElement <UIPanel> ("Main_Panel").alpha = 1;
		tracker.GetElement <UIPanel> ("Background_Panel").alpha = 1;
		ComponentTracker.Instance.GetObject ("AudioListener").audio.clip = menuTheme;
		ComponentTracker.Instance.GetObject ("AudioListener").audio.Play ();
		// Paused here; IEnterGameTransition calls Play on it again at the next game start.
		tracker.GetElement <AudioSource> ("CarPitching").Pause ();
		for (float i = 0; i < 1; i += Time.deltaTime * fadeSpeed) {
			fadePanel.alpha = 1 - i;
			yield return new WaitForEndOfFrame();
		}
	}

}
