/*
 * Runs a sliding menu and the fades into and out of play, as a single instance. A window index
 * decides what Advance and Return do: Advance from windows 0 to 2 shifts a panel grid one cell,
 * and from window 3 commits the difficulty and starts a coroutine that fades into the game.
 * EndGame resets the index and fades back to the menu with the coin total. Input handlers are
 * throttled by a countdown that Update lowers.
 */
using UnityEngine;
using System.Collections;

public class MobileUIController : UIController {

	public float navigationDelay = 0.5f;
	public float fadeSpeed = 0.5f;

	private static MobileUIController instance;
    public static MobileUIController Instance
    {
        get
        {
            return instance;
        }

    }

	/// <summary>
	/// Index of the panel in view; Start sets 1, EndGame resets to 0, and Advance and Return step
	/// it.
	/// </summary>
	private int window;
	private float _navigationDelay;

	private ComponentTracker tracker;

	public AudioClip gameTheme;
	public AudioClip menuTheme;

	public AudioClip buttonSound;



	public enum Difficulty
	{
		Facil,
		Medio,
		Dificil
	}

	public struct Dificulties
	{
		public const string facil = "facil";
		public const string medio = "medio";
		public const string dificil = "dificil";
	}

	/// <summary>
	/// Defaults to Facil, so reaching the difficulty panel without a choice highlights and starts
	/// easy.
	/// </summary>
	private Difficulty DifficultyLevel;

	[Range(-1,1)]
	private int dificultLevel;

	public int DificultLevel {
		set {
			dificultLevel = value;
		}
	}

	/// <summary>
	/// Keeps the first instance; a later one destroys only this component, not its GameObject.
	/// </summary>
	private void InitializeSingleton()
	{
		if(instance != null)
		{
			GameObject.Destroy(this);
		}
		else
		{
			instance = this;
		}
	}

	void Awake(){

		InitializeSingleton();
	}



	// Use this for initialization
	void Start () {
		tracker = ComponentTracker.Instance;
		_navigationDelay = 0.0f;
		window = 1;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(_navigationDelay > 0.0f)
			_navigationDelay -= Time.deltaTime;	
	}

	void Advance()
	{
		// Window 3 commits the difficulty and fades into play, leaving window at 4, where further
		// presses match no case.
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
				// The increment must come first, since SetDifficultyUI only acts when window is 3.
				SetDifficultyUI();
				break;

			case 3:
				if(DifficultyLevel == Difficulty.Facil)
					dificultySelected = Dificulties.facil;
				else if(DifficultyLevel == Difficulty.Medio)
					dificultySelected = Dificulties.medio;
				else
					dificultySelected = Dificulties.dificil;

				StartCoroutine(IEnterGameTransition());
				window++;
				break;

			case 5:
				break;


		}
	}

	void Return()
	{
		// Only windows 2 and 3 slide back, so Return never moves before window 1 or out of a
		// running game.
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
				break;
		}
	}




	void NextWindow()
	{
		
		LerpToPosition panelsGrid = tracker.GetElement<LerpToPosition>("Panels_Grid");
		// Targets one cell width left of the grid's current position, not its pending target;
		// LerpToPosition animates there.
		Vector3 next = new Vector3(panelsGrid.transform.localPosition.x - panelsGrid.gameObject.GetComponent<UIGrid>().cellWidth, 
									panelsGrid.transform.localPosition.y, panelsGrid.transform.localPosition.z);
		panelsGrid.targetPosition = next;

	}

	void PreviousWindow()
	{
		LerpToPosition panelsGrid = tracker.GetElement<LerpToPosition>("Panels_Grid");
		Vector3 next = new Vector3(panelsGrid.transform.localPosition.x + panelsGrid.gameObject.GetComponent<UIGrid>().cellWidth, 
		                           panelsGrid.transform.localPosition.y, panelsGrid.transform.localPosition.z);
		panelsGrid.targetPosition = next;
	}

	IEnumerator IEnterGameTransition()
	{
		UIPanel fadePanel = tracker.GetElement<UIPanel>("Fade_Panel");
		// Alpha rises by deltaTime times fadeSpeed per frame; with fadeSpeed 0.5 the fade takes
		// about two seconds.
		for(float i = 0.0f; i < 1.0f; i+= Time.deltaTime * fadeSpeed)
		{
			fadePanel.alpha = i;
			yield return new WaitForEndOfFrame();
		}

		// Runs with the fade panel near opaque, so hiding the menus and starting the game happen
		// behind it.
		tracker.GetElement<UIPanel>("Main_Panel").alpha = 0.0f;
		tracker.GetElement<UIPanel>("Background_Panel").alpha = 0.0f;

		Gameplay.Instance._StartGame();

		tracker.GetObject("AudioListener").audio.clip = gameTheme;
		tracker.GetObject("AudioListener").audio.Play();

		tracker.GetElement<AudioSource>("CarPitching").Play();

		for(float i = 0.0f; i < 1.0f; i+= Time.deltaTime * fadeSpeed)
		{
			fadePanel.alpha = 1 - i;
			yield return new WaitForEndOfFrame();
		}
	}

	public override void EndGame()
	{
		// With window at 0, the next Advance slides forward from the first panel.
		window = 0;
		StartCoroutine(ILeaveGameTransiction());
	}

	IEnumerator ILeaveGameTransiction()
	{
		UIPanel fadePanel = tracker.GetElement<UIPanel>("Fade_Panel");
		// The grid's target goes back to zero during the fade, returning the panels to the start.
		tracker.GetElement<LerpToPosition>("Panels_Grid").targetPosition = Vector3.zero;
		for(float i = 0.0f; i < 1.0f; i+= Time.deltaTime * fadeSpeed)
		{
			fadePanel.alpha = i;
			yield return new WaitForEndOfFrame();
		}
		// D4 pads the coin count to four digits, so 42 shows as 0042.
		tracker.GetElement<UILabel>("Ranking_Pontos_Label").text = string.Format("{0:D4}", Gameplay.Instance.coins);
		tracker.GetElement<UIPanel>("Main_Panel").alpha = 1.0f;
		tracker.GetElement<UIPanel>("Background_Panel").alpha = 1.0f;
		tracker.GetObject("AudioListener").audio.clip = menuTheme;
		tracker.GetObject("AudioListener").audio.Play();

		tracker.GetElement<AudioSource>("CarPitching").Pause();
		
		for(float i = 0.0f; i < 1.0f; i+= Time.deltaTime * fadeSpeed)
		{
			fadePanel.alpha = 1 - i;
			yield return new WaitForEndOfFrame();
		}
	}
	
	
	public void SetDifficultyFacil()
	{
		DifficultyLevel = Difficulty.Facil;
		SetDifficultyUI();
	}
	
	
	public void SetDifficultyMedio()
	{
		DifficultyLevel = Difficulty.Medio;
		SetDifficultyUI();
	}
	
	
	public void SetDifficultyDificil()
	{
		DifficultyLevel = Difficulty.Dificil;
		SetDifficultyUI();
	}

	/// <summary>
	/// Only acts on window 3; the chosen sprite grows toward 1.1 and the others shrink toward 0.7
	/// through LerpScale.
	/// </summary>
	void SetDifficultyUI()
	{
		if(window == 3)
		{
			if(DifficultyLevel == Difficulty.Facil)
			{	
				tracker.GetElement<LerpScale>("DificultySelect_Facil_Sprite").targetScale = Vector3.one * 1.1f;
				tracker.GetElement<LerpScale>("DificultySelect_Medio_Sprite").targetScale = Vector3.one * 0.7f;
				tracker.GetElement<LerpScale>("DificultySelect_Dificil_Sprite").targetScale = Vector3.one * 0.7f;
			}
			else if(DifficultyLevel == Difficulty.Dificil)
			{
				tracker.GetElement<LerpScale>("DificultySelect_Facil_Sprite").targetScale = Vector3.one * 0.7f;
				tracker.GetElement<LerpScale>("DificultySelect_Medio_Sprite").targetScale = Vector3.one * 0.7f;
				tracker.GetElement<LerpScale>("DificultySelect_Dificil_Sprite").targetScale = Vector3.one * 1.1f;
			}
			else
			{
				tracker.GetElement<LerpScale>("DificultySelect_Facil_Sprite").targetScale = Vector3.one * 0.7f;
				tracker.GetElement<LerpScale>("DificultySelect_Medio_Sprite").targetScale = Vector3.one * 1.1f;
				tracker.GetElement<LerpScale>("DificultySelect_Dificil_Sprite").targetScale = Vector3.one * 0.7f;
			}
		}
	}
	
	public void OnNextWindowInput()
	{
		// Presses are ignored until the countdown runs out; each accepted press restarts it, 0.5
		// seconds by default.
		if(_navigationDelay <= 0)
		{
			Advance();
			_navigationDelay = navigationDelay;
			AudioSource.PlayClipAtPoint(buttonSound, ComponentTracker.Instance.GetObject("AudioListener").transform.position);
		}
	}
	
	public void OnReturnWindowInput()
	{
		if(_navigationDelay <= 0)
		{
			Return();
			_navigationDelay = navigationDelay;
			AudioSource.PlayClipAtPoint(buttonSound, ComponentTracker.Instance.GetObject("AudioListener").transform.position);
		}
	}
}
