/*
 * Runs the example scene frame by frame through clicks, key presses, tilt and axis input. After
 * each step it asserts on the state the scripts leave behind: grid position, sprite scales, clips
 * played, car position and gameplay values. The helpers look components up by name through
 * ComponentTracker on every access, so they read the scene from the latest Build. StartRace chains
 * the menu presses into a running race, and DriveTo steps frames until the car passes a z value.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one static scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's scene through the game's own scripts.
public class GameTests
{
	/// <summary>
	/// dificultySelected is static, so it is cleared before each test; xUnit builds a new GameTests
	/// instance per test, so no level choice carries over from an earlier test.
	/// </summary>
	public GameTests() { UIController.dificultySelected = null; }

	static T Get<T>(string name) { return ComponentTracker.Instance.GetElement<T>(name); }
	static MultiNodeCarMovement Car { get { return Get<MultiNodeCarMovement>("Car"); } }
	/// <summary>
	/// The menu tests tell the screen apart by this local x alone, which the asserts expect in
	/// steps of 800: 0, -800, -1600.
	/// </summary>
	static float GridX { get { return GameObject.Find("Panels_Grid").transform.localPosition.x; } }
	/// <summary>
	/// Only the x of localScale is read, and the sprite name is built from the level, so "Medio"
	/// reads DificultySelect_Medio_Sprite.
	/// </summary>
	static float Scale(string level) { return Get<LerpScale>("DificultySelect_" + level + "_Sprite").transform.localScale.x; }
	/// <summary>
	/// Keeps the order of playback, so a test can compare a whole sequence of sounds with one
	/// Assert.Equal.
	/// </summary>
	static string[] Played() { return AudioSource.playedAtPoint.Select(clip => clip.name).ToArray(); }

	// Through the touch menu to the race on that level, the tilt picking the lane; the fade has just cleared.
	static void StartRace(string level, float tilt)
	{
		ExampleScene.Build(false);
		// The tilt is set before the first click, so the car steers from the moment it is
		// released.
		Input.acceleration = new Vector3(tilt, 0f, 0f);
		ExampleScene.Click("Next");
		ExampleScene.Wait(1f);
		ExampleScene.Click("Next");
		ExampleScene.Wait(1f);
		ExampleScene.Click(level);
		ExampleScene.Click("Next");
		// 4.2 s covers the fade: the race test shows the car moving 1.1 s after the third Next and
		// the fade nearly gone 2.1 s later.
		ExampleScene.Wait(4.2f);
	}

	static void DriveTo(float z)
	{
		// The 2000-frame cap ends the loop if the car stops short of z, so a stalled race fails
		// the next assert instead of hanging.
		for (int frame = 0; frame < 2000 && Car.transform.position.z < z; frame++)
			EngineHost.RunFrame();
	}

	[Fact]
	public void TouchButtonsSlideThePanelsACellAPressAndBackWithTheButtonSound()
	{
		ExampleScene.Build(false);
		ExampleScene.Click("Next");
		ExampleScene.Wait(1f);
		Assert.Equal(-800f, GridX, 0);
		// One Next moves the grid from 0 to -800 and plays the button clip once.
		Assert.Equal(new[] { "button" }, Played());
		ExampleScene.Click("Next");
		ExampleScene.Wait(1f);
		ExampleScene.Click("Back");
		ExampleScene.Wait(1f);
		Assert.Equal(-800f, GridX, 0);
	}

	[Fact]
	public void PressesWithinTheDelayAndReturnsOffScreensTwoAndThreeAreDropped()
	{
		ExampleScene.Build(false);
		ExampleScene.Click("Back");
		ExampleScene.Wait(1f);
		Assert.Equal(0f, GridX, 0);
		ExampleScene.Click("Next");
		// The second Next comes within the delay, so the grid moves only one step, to -800.
		ExampleScene.Click("Next");
		ExampleScene.Wait(1f);
		Assert.Equal(-800f, GridX, 0);
		ExampleScene.Click("Next");
		ExampleScene.Wait(1f);
		ExampleScene.Click("Next");
		ExampleScene.Wait(1f);
		ExampleScene.Click("Back");
		ExampleScene.Wait(1f);
		// The Back after the third Next is dropped, leaving the grid at -1600.
		Assert.Equal(-1600f, GridX, 0);
		Gameplay.Instance.EndGame();
		// Ending the game from code returns to the menu; after the 3 s wait, Back reaches 0 again.
		ExampleScene.Wait(3f);
		ExampleScene.Click("Back");
		ExampleScene.Wait(1f);
		Assert.Equal(0f, GridX, 0);
	}

	[Fact]
	public void DificilGrowsItsSpriteOnTheDifficultyScreenAndNextStoresIt()
	{
		ExampleScene.Build(false);
		ExampleScene.Click("Dificil");
		ExampleScene.Click("Next");
		ExampleScene.Wait(1f);
		ExampleScene.Click("Next");
		ExampleScene.Wait(1f);
		// Dificil was clicked before its screen showed, yet its sprite is at 1.1 and the other two
		// at 0.7.
		Assert.Equal(1.1f, Scale("Dificil"), 2);
		Assert.Equal(0.7f, Scale("Facil"), 2);
		Assert.Equal(0.7f, Scale("Medio"), 2);
		ExampleScene.Click("Next");
		Assert.Equal("dificil", UIController.dificultySelected);
	}

	[Fact]
	public void TheWheelAdvancesWithAReturnsWithXAndPicksTheLevelWithTheStick()
	{
		// Build(true) plays the wheel controls, where A stands in for Next and a JoystickX of 1
		// takes the grid back to -1600.
		ExampleScene.Build(true);
		for (int press = 0; press < 3; press++)
		{
			ExampleScene.Key(KeyCode.A);
			ExampleScene.Wait(1f);
		}
		Input.axes["JoystickX"] = 1f;
		ExampleScene.Wait(1f);
		Input.axes["JoystickX"] = 0f;
		Assert.Equal(-1600f, GridX, 0);
		ExampleScene.Key(KeyCode.A);
		Input.axes["Horizontal"] = -1f;
		ExampleScene.Wait(1f);
		Assert.Equal(1.1f, Scale("Facil"), 2);
		// Under the wheel the unselected sprite shrinks to 0.5, not the 0.7 the touch menu checks.
		Assert.Equal(0.5f, Scale("Dificil"), 2);
		ExampleScene.Key(KeyCode.A);
		Assert.Equal("facil", UIController.dificultySelected);
		WheelUIController menu = WheelUIController.Instance;
		// A second controller does not replace Instance, so the first one stays in charge.
		new GameObject("Second_Menu").AddComponent<WheelUIController>();
		Assert.Same(menu, WheelUIController.Instance);
	}

	[Fact]
	public void NextOnTheDifficultyScreenFadesIntoTheRace()
	{
		ExampleScene.Build(false);
		for (int press = 0; press < 3; press++)
		{
			ExampleScene.Click("Next");
			ExampleScene.Wait(1f);
		}
		// Midway through the fade the panel alpha lies between 0.4 and 0.6 while the car is still
		// held.
		Assert.InRange(Get<UIPanel>("Fade_Panel").alpha, 0.4f, 0.6f);
		Assert.True(Car.stopped);
		ExampleScene.Wait(1.1f);
		Assert.Equal(0f, Get<UIPanel>("Main_Panel").alpha);
		Assert.Equal(0f, Get<UIPanel>("Background_Panel").alpha);
		Assert.False(Car.stopped);
		// The music sits on the AudioListener object, reached with GetObject rather than
		// GetElement.
		AudioSource music = ComponentTracker.Instance.GetObject("AudioListener").audio;
		Assert.Equal("gameTheme", music.clip.name);
		Assert.True(music.isPlaying);
		Assert.True(Get<AudioSource>("CarPitching").isPlaying);
		ExampleScene.Wait(2.1f);
		Assert.True(Get<UIPanel>("Fade_Panel").alpha < 0.05f);
	}

	[Fact]
	public void TheCarDrivesTheTiltedLaneOverTheRampAndOffTheWalls()
	{
		StartRace("Medio", 0.5f);
		DriveTo(35f);
		// A tilt of 0.5 settles the car in the lane at x 3 by z 35.
		Assert.Equal(3f, Car.transform.position.x, 1);
		DriveTo(115f);
		Assert.True(Car.transform.position.y > 0.5f);
		Assert.True(Car.transform.up.z < -0.1f);
		// With the tilt back at zero, the car is on the ground again by z 125 and in the lane at x
		// 0 by z 140.
		Input.acceleration = Vector3.zero;
		DriveTo(125f);
		Assert.Equal(0f, Car.transform.position.y, 2);
		DriveTo(140f);
		Assert.Equal(0f, Car.transform.position.x, 1);
		// Placing the car at x 5 puts it against a wall; one frame pushes it back under 4.5.
		Car.transform.position = new Vector3(5f, 0f, Car.transform.position.z);
		EngineHost.RunFrame();
		Assert.True(Car.transform.position.x < 4.5f);

		// Where the track ends with no reset item before it, the car stops at the last node without an error.
		GameObject.Find("Node_160").GetComponent<MultiNode>().nextNode = null;
		Object.Destroy(GameObject.Find("Reset"));
		// Console.Error is restored before the asserts, so a failing assert cannot leave it
		// redirected.
		System.IO.TextWriter console = System.Console.Error;
		System.IO.StringWriter errors = new System.IO.StringWriter();
		System.Console.SetError(errors);
		ExampleScene.Wait(2.5f);
		System.Console.SetError(console);
		Assert.InRange(Car.transform.position.z, 156f, 160f);
		Assert.Equal("", errors.ToString());
	}

	[Fact]
	public void PickUpsTakeEffectPlayTheirSoundLeaveTheirParticleAndGo()
	{
		StartRace("Medio", 0.5f);
		// Cleared so the menu's button sound is not part of the compared sequence.
		AudioSource.playedAtPoint.Clear();
		DriveTo(60f);
		Assert.Equal(1, Gameplay.Instance.coins);
		// By z 60 the coin is counted and the speed-up has lifted the real speed above 11.
		Assert.True(Car.GetRealSpeed() > 11f);
		float clock = Gameplay.Instance.timeLeft;
		DriveTo(80f);
		Assert.True(Gameplay.Instance.timeLeft > clock + 3f);
		Assert.Equal(new[] { "coin", "moreSpeed", "moreTime" }, Played());
		// Each picked item is gone from the scene and a clone of its particle remains.
		foreach (string item in new[] { "SpeedUp", "TimeUp" })
		{
			Assert.Null(GameObject.Find(item));
			Assert.NotNull(GameObject.Find(item + "_Particle(Clone)"));
		}
	}

	[Fact]
	public void ASpeedUpLastsLongerOnFacilThanOnDificil()
	{
		// StartRace rebuilds the scene each pass; 4 s after the same pick-up, only Facil is still
		// above 13.
		foreach ((string level, bool stillFast) in new[] { ("Facil", true), ("Dificil", false) })
		{
			StartRace(level, 0.5f);
			DriveTo(56f);
			ExampleScene.Wait(4f);
			Assert.Equal(stillFast, Car.GetRealSpeed() > 13f);
		}
	}

	[Fact]
	public void SlowDownAndTimeDownEndTheRaceWhenTheClockPassesZero()
	{
		// A tilt of -0.5 takes the other lane: a slow-down drops the speed under 8, then within a
		// second a time-down takes more than 5 s off and the race stops.
		StartRace("Facil", -0.5f);
		DriveTo(45f);
		Assert.True(Car.GetRealSpeed() < 8f);
		DriveTo(55f);
		float clock = Gameplay.Instance.timeLeft;
		ExampleScene.Wait(1f);
		Assert.True(Gameplay.Instance.timeLeft < clock - 5f);
		Assert.True(Car.stopped);
	}

	[Fact]
	public void TheEnginePitchFollowsTheCarsRealSpeed()
	{
		StartRace("Medio", 0.5f);
		DriveTo(50f);
		Assert.Equal(1f, Get<AudioSource>("CarPitching").pitch, 2);
		DriveTo(75f);
		Assert.InRange(Get<AudioSource>("CarPitching").pitch, 1.4f, 1.5f);
		ExampleScene.Build(false);
		ExampleScene.Wait(3f);
		// After a rebuild with no race, the engine pitch falls below 0.1 within 3 s.
		Assert.True(Get<AudioSource>("CarPitching").pitch < 0.1f);
	}

	[Fact]
	public void TheRaceEndsByTheClockAndAtTheResetItemAndTheMenuShowsTheCoins()
	{
		StartRace("Medio", 0f);
		ExampleScene.Wait(12.5f);
		Assert.True(Car.stopped);
		// With no tilt, the clock runs out in 12.5 s while the car is still before z 6.
		Assert.True(Car.transform.position.z < 6f);
		Assert.Equal("0002", Get<UILabel>("Ranking_Pontos_Label").text);
		Assert.Equal(1f, Get<UIPanel>("Main_Panel").alpha);
		Assert.Equal("menuTheme", ComponentTracker.Instance.GetObject("AudioListener").audio.clip.name);
		Assert.False(Get<AudioSource>("CarPitching").isPlaying);

		Input.acceleration = new Vector3(0.5f, 0f, 0f);
		// Four Nexts from the results screen start a second race, which resets the coins to 0.
		for (int press = 0; press < 4; press++)
		{
			ExampleScene.Click("Next");
			ExampleScene.Wait(1f);
		}
		ExampleScene.Wait(1.5f);
		Assert.Equal(0, Gameplay.Instance.coins);
		DriveTo(148f);
		ExampleScene.Wait(2.5f);
		// The race ends at the Reset item with time still left, and the label shows the new count.
		Assert.True(Gameplay.Instance.timeLeft > 0f);
		Assert.True(Car.stopped);
		Assert.Equal("0001", Get<UILabel>("Ranking_Pontos_Label").text);
	}

	[Fact]
	public void TheCoinSpinsOnceASecondAndBobsOneUnit()
	{
		ExampleScene.Build(false);
		Transform model = GameObject.Find("Coin_Model").transform;
		float rest = model.position.y;
		ExampleScene.Wait(0.5f);
		// Half a second lifts the coin one unit and turns it half a revolution; one second brings
		// it back to rest and to forward z 1.
		Assert.Equal(rest + 1f, model.position.y, 2);
		Assert.Equal(-1f, model.forward.z, 2);
		ExampleScene.Wait(0.5f);
		Assert.Equal(rest, model.position.y, 2);
		Assert.Equal(1f, model.forward.z, 2);
	}

	[Fact]
	public void TheSignShowsItsNextTextureEachDelayAndWrapsToTheFirst()
	{
		ExampleScene.Build(false);
		Renderer sign = GameObject.Find("Sign").GetComponent<Renderer>();
		ExampleScene.Wait(1f);
		// The texture after 1 s is Sign_Yellow; 2 s later the sign has moved on and wrapped round
		// to Sign_Red.
		Assert.Equal("Sign_Yellow", sign.material.mainTexture.name);
		ExampleScene.Wait(2f);
		Assert.Equal("Sign_Red", sign.material.mainTexture.name);
	}

	[Fact]
	public void NormalAdjustmentTurnsUpOntoTheGroundBelow()
	{
		ExampleScene.Build(false);
		Vector3 up = GameObject.Find("Ramp_Marker").transform.up;
		Vector3 normal = GameObject.Find("Ramp").transform.up;
		// The marker's up matches the ramp's normal in y and z to three places.
		Assert.Equal(normal.y, up.y, 3);
		Assert.Equal(normal.z, up.z, 3);
	}

	[Fact]
	public void TheScreenShowsTheWebcamFeed()
	{
		ExampleScene.Build(false);
		// IsType checks the texture type and returns it, so isPlaying is read on the webcam
		// texture.
		Assert.True(Assert.IsType<WebCamTexture>(GameObject.Find("Screen").GetComponent<Renderer>().material.mainTexture).isPlaying);
	}

	[Fact]
	public void GizmosDrawTheLaneGraphJoiningNeighbouringLanesAndTheCarsRays()
	{
		ExampleScene.Build(false);
		GameObject.Find("Node_20").SendMessage("OnDrawGizmos");
		// Node_20 draws three green spheres.
		Assert.Equal(3, Gizmos.drawn.Count(drawing => drawing == ("sphere", Color.green)));
		// Seven lines to the next node's lanes, and four between this node's neighbouring lanes.
		Assert.Equal(11, Gizmos.drawn.Count(drawing => drawing == ("line", Color.grey)));
		Gizmos.drawn.Clear();
		Car.gameObject.SendMessage("OnDrawGizmos");
		// The car's gizmos are compared in exact order as well as in type and colour.
		Assert.Equal(new[] { ("line", Color.blue), ("sphere", Color.red), ("ray", Color.green), ("ray", Color.yellow), ("ray", Color.yellow) }, Gizmos.drawn);
	}
}
