/*
 * Drives the example from standard input. Main builds the scene, then reads one command a line and
 * prints either why it failed or a one-line status of the menu, race, car, sounds and screens.
 * Commands change the engine's Input fields or step frames through ExampleScene. Only key and wait
 * make time pass, so an axis or a tilt takes effect at the next frame that runs.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: builds the scene (the touch menu, or with "wheel" the wheel menu), then takes one command a
/// line from standard input and prints what a player would see after each.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		// Only an argument that is exactly wheel picks the wheel menu.
		ExampleScene.Build(args.Contains("wheel"));
		Console.WriteLine(Status());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// Blank lines and extra spaces give no words and are skipped without output.
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length > 0)
				Console.WriteLine(Run(words) ?? Status());
		}
	}

	/// <summary>
	/// The invariant culture makes 0.5 read as a half whatever the machine's locale.
	/// </summary>
	static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

	// Null when the command ran; else the line that says why it did not.
	static string Run(string[] words)
	{
		try
		{
			switch (words[0])
			{
				case "click":
					return ExampleScene.Click(words[1]) ? null : "no object named " + words[1];
				case "key":
					ExampleScene.Key(Enum.Parse<KeyCode>(words[1]));
					return null;
				case "axis":
					// Axis values stay set until changed, and nothing runs until the next key or
					// wait.
					Input.axes[words[1]] = Number(words[2]);
					return null;
				case "tilt":
					Input.acceleration = new Vector3(Number(words[1]), 0f, 0f);
					return null;
				case "wait":
					ExampleScene.Wait(Number(words[1]));
					return null;
				case "gizmos":
					return DrawGizmos();
			}
		}
		catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
		{
			// A missing word, a number that does not parse and an unknown key name all end here;
			// wait alone, for example, throws IndexOutOfRangeException.
			return "cannot read: " + string.Join(" ", words);
		}
		return "unknown command: " + words[0];
	}

	// The editor gizmos of every node and of the car.
	static string DrawGizmos()
	{
		Gizmos.drawn.Clear();
		MultiNodeCarMovement car = GameObject.Find("Car").GetComponent<MultiNodeCarMovement>();
		car.gameObject.SendMessage("OnDrawGizmos");
		for (MultiNode node = car.firstNode; node; node = node.nextNode)
			node.gameObject.SendMessage("OnDrawGizmos");
		// Counts drawings by shape, in the order each shape first appears: three spheres and then
		// two lines print spheres=3 lines=2.
		return string.Join(" ", Gizmos.drawn.GroupBy(d => d.shape).Select(g => g.Key + "s=" + g.Count()));
	}

	static string Status()
	{
		ComponentTracker tracker = ComponentTracker.Instance;
		MultiNodeCarMovement car = tracker.GetElement<MultiNodeCarMovement>("Car");
		AudioSource music = tracker.GetObject("AudioListener").audio;
		AudioSource engine = tracker.GetElement<AudioSource>("CarPitching");
		GameObject coin = tracker.GetObject("Coin_Model");
		// The coin model's heading in degrees from +z toward +x, brought into 0 to 359. A forward
		// of (1, 0, 0) gives atan2(1, 0) = 90, plus 360 is 450, and mod 360 is 90. Rounding comes
		// before the mod, so 359.6 shows as 0. Only the first object named Coin_Model is read, and
		// - shows once none is left.
		string coinTurn = coin ? (Math.Round(Math.Atan2(coin.transform.forward.x, coin.transform.forward.z) * 180 / Math.PI + 360) % 360).ToString("0", CultureInfo.InvariantCulture) : "-";
		string sounds = string.Join(",", AudioSource.playedAtPoint.Select(clip => clip.name));
		// The list is emptied after reading, so each status lists only the sounds played since the
		// one before.
		AudioSource.playedAtPoint.Clear();
		WebCamTexture webcam = (WebCamTexture)tracker.GetObject("Screen").GetComponent<Renderer>().material.mainTexture;
		Vector3 place = car.transform.position;
		// The grid's format sends a value that rounds to zero to its third section, so -0.3 prints
		// 0 rather than -0.
		return string.Format(CultureInfo.InvariantCulture,
			"grid={0:0;-0;0} fade={1:0.00} level={2} coins={3} clock={4:0.0} car=({5:0.0},{6:0.0},{7:0.0}) speed={8:0.0} pitch={9:0.00} engine={10} music={11} label={12} sounds=[{13}] sign={14} coin={15} webcam={16}",
			tracker.GetObject("Panels_Grid").transform.localPosition.x, tracker.GetElement<UIPanel>("Fade_Panel").alpha,
			UIController.dificultySelected ?? "-", Gameplay.Instance.coins, Gameplay.Instance.timeLeft, place.x, place.y, place.z,
			car.GetRealSpeed(), engine.pitch, engine.isPlaying ? "on" : "off", music.isPlaying ? music.clip.name : "-",
			tracker.GetElement<UILabel>("Ranking_Pontos_Label").text ?? "-", sounds,
			tracker.GetObject("Sign").GetComponent<Renderer>().material.mainTexture.name, coinTurn, webcam.isPlaying ? "on" : "off");
	}
}
