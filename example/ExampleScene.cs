/*
 * Builds the whole scene in code and then drives it. Build empties the engine host, creates every
 * object with its components, wires their fields to one another, and runs one frame so that every
 * script's Start runs. Click, Key and Wait are how a host then feeds input and time to that scene.
 * Fields are always set after AddComponent, so a script sees them in Start but not in Awake.
 * Objects are found later by name, so the names given here are what other scripts and the host
 * look up.
 */
using UnityEngine;

/// <summary>
/// The one scene that the game's scripts expect, built in code as the engine would load it, and the
/// engine's part of a player's input. Art and sounds are plain named placeholders.
/// </summary>
public static class ExampleScene
{
	/// <summary>
	/// The position is set before AddComponent, so Awake, which runs inside that call, already sees
	/// it.
	/// </summary>
	static T Add<T>(string name, Vector3 position) where T : Component, new()
	{
		GameObject gameObject = new GameObject(name);
		gameObject.transform.position = position;
		return gameObject.AddComponent<T>();
	}

	/// <summary>
	/// Sets localPosition directly, so the offset is measured in the parent's space: a lane at
	/// local x 3 under an unturned node at (0, 0, 40) sits at (3, 0, 40).
	/// </summary>
	static Transform Child(string name, Transform parent, Vector3 localPosition)
	{
		return new GameObject(name) { transform = { parent = parent, localPosition = localPosition } }.transform;
	}

	/// <summary>
	/// A clip is only a named object; the host reports sounds by this name.
	/// </summary>
	static AudioClip Clip(string name) { return new AudioClip { name = name }; }

	static BoxCollider Box(string name, Vector3 position, Vector3 size)
	{
		BoxCollider box = Add<BoxCollider>(name, position);
		box.size = size;
		return box;
	}

	// On layer 9 so that the car collects it; its model is a child, and its particle a template.
	static T Item<T>(string name, float x, float z, float width = 2f) where T : Collectable, new()
	{
		T item = Add<T>(name, new Vector3(x, 0f, z));
		item.gameObject.layer = 9;
		// The width runs across the track. The default 2 covers one lane, while the Reset item's
		// 12 spans the whole 12-wide track, so the car meets it in any lane.
		item.gameObject.AddComponent<BoxCollider>().size = new Vector3(width, 1.5f, 1f);
		item.model = Child(name + "_Model", item.transform, new Vector3(0f, 0.75f, 0f)).gameObject;
		// Items that share a name share one particle template: the first Coin makes Coin_Particle,
		// and the later two Coins find it. The ?? tests a plain null reference, which is what Find
		// returns when nothing matches.
		item.deadParticle = GameObject.Find(name + "_Particle") ?? new GameObject(name + "_Particle");
		return item;
	}

	static void PowerUp(string name, float x, float z, Collectable.CollectableEnum type)
	{
		Item<PowerUp>(name, x, z).itemType = type;
	}

	public static void Build(bool wheel)
	{
		// Clear destroys everything from an earlier Build and resets the frame count, tilt and
		// axes, so building twice does not leave two objects answering to the same name.
		EngineHost.Clear();
		// The menu music lives on the object named AudioListener. The menu controller gets this
		// same clip as its menuTheme, and Program reads this source to show what is playing.
		AudioSource music = Add<AudioSource>("AudioListener", Vector3.zero);
		music.clip = Clip("menuTheme");
		music.Play();
		Add<ComponentTracker>("ComponentTracker", Vector3.zero);
		Add<UIGrid>("Panels_Grid", Vector3.zero).cellWidth = 800f;
		// Find returns the object just created, so the grid and its LerpToPosition share one
		// object.
		GameObject.Find("Panels_Grid").AddComponent<LerpToPosition>().speed = 10f;
		Add<UIPanel>("Fade_Panel", Vector3.zero).alpha = 0f;
		Add<UIPanel>("Main_Panel", Vector3.zero);
		Add<UIPanel>("Background_Panel", Vector3.zero);
		Add<UILabel>("Ranking_Pontos_Label", Vector3.zero);
		foreach (string level in new[] { "Facil", "Medio", "Dificil" })
			Add<LerpScale>("DificultySelect_" + level + "_Sprite", Vector3.zero).speed = 10f;

		UIController menu;
		if (wheel)
		{
			WheelUIController controller = Add<WheelUIController>("UI", Vector3.zero);
			controller.gameTheme = Clip("gameTheme");
			controller.menuTheme = music.clip;
			controller.buttonSound = Clip("button");
			menu = controller;
		}
		else
		{
			MobileUIController controller = Add<MobileUIController>("UI", Vector3.zero);
			controller.gameTheme = Clip("gameTheme");
			controller.menuTheme = music.clip;
			controller.buttonSound = Clip("button");
			menu = controller;
			// Pairs of a button name and the message its ClickHandler sends to the controller,
			// read two at a time: at i = 0 the object Next sends OnNextWindowInput. The array must
			// keep an even length, since buttons[i + 1] is read for every pair.
			string[] buttons = { "Next", "OnNextWindowInput", "Back", "OnReturnWindowInput", "Facil", "SetDifficultyFacil",
			                     "Medio", "SetDifficultyMedio", "Dificil", "SetDifficultyDificil" };
			for (int i = 0; i < buttons.Length; i += 2)
			{
				ClickHandler button = Add<ClickHandler>(buttons[i], Vector3.zero);
				button.target = controller.gameObject;
				button.message = buttons[i + 1];
			}
		}

		// A three-lane track, x -3, 0 and 3, with a node every 20 units up to 200, walls beside it and a ramp
		// rising from z 107 to the node at 120 on its top.
		Box("Ground", new Vector3(0f, -0.5f, 100f), new Vector3(12f, 1f, 240f));
		Box("Ramp", new Vector3(0f, 0f, 110f), new Vector3(12f, 1f, 20f)).transform.rotation = Quaternion.Euler(-10f, 0f, 0f);
		foreach (float x in new[] { -6.5f, 6.5f })
			Box("Wall", new Vector3(x, 1f, 100f), new Vector3(1f, 3f, 240f)).gameObject.tag = "Boundary";
		// Nodes are made from the far end back, each linking to the one made before it. After the
		// loop, next holds Node_20, the first node, and Node_200 keeps a null nextNode.
		MultiNode next = null;
		for (int z = 200; z >= 20; z -= 20)
		{
			MultiNode node = Add<MultiNode>("Node_" + z, new Vector3(0f, z == 120 ? 2.2f : 0f, z));
			node.nodes = new Transform[3];
			for (int lane = 0; lane < 3; lane++)
				node.nodes[lane] = Child("Lane_" + lane, node.transform, new Vector3(3f * lane - 3f, 0f, 0f));
			node.nextNode = next;
			next = node;
		}

		MultiNodeCarMovement car = Add<MultiNodeCarMovement>("Car", Vector3.zero);
		car.firstNode = next;
		car.speed = 10f;
		car.slowSpeed = 5f;
		car.fastSpeed = 15f;
		car.nextNodeTrigger = 3f;
		car.rotateSpeed = 5f;
		car.groundRayOrigin = Child("GroundRayOrigin", car.transform, new Vector3(0f, 3f, 0f));
		car.itemDetectionRayOrigin = new Vector3(0f, 0.5f, 0f);
		car.itemDetectionRayDistance = 1.5f;
		car.borderRayOrigin = Child("BorderRayOrigin", car.transform, new Vector3(0f, 0.5f, 0f));
		car.borderRayDistance = 2f;
		// The car stays put until Gameplay._StartGame clears stopped.
		car.stopped = true;
		// The engine sound and its pitcher share one object, CarPitching; Program reads this
		// AudioSource for the pitch and whether it is playing.
		CarMotorPitching pitching = Add<AudioSource>("CarPitching", Vector3.zero).gameObject.AddComponent<CarMotorPitching>();
		pitching.car = car;
		pitching.min = 0.5f;
		pitching.mid = 1f;
		pitching.max = 1.5f;

		Gameplay gameplay = Add<Gameplay>("Gameplay", Vector3.zero);
		gameplay.car = car;
		gameplay.menu = menu;
		// A race lasts 12 seconds here, and each time pick-up moves the clock by 5.
		gameplay.raceTime = 12f;
		gameplay.timeBonus = 5f;
		gameplay.coinSound = Clip("coin");
		gameplay.moreSpeedSound = Clip("moreSpeed");
		gameplay.lessSpeedSound = Clip("lessSpeed");
		gameplay.moreTimeSound = Clip("moreTime");
		gameplay.lessTimeSound = Clip("lessTime");

		// The centre lane has two coins and no time pick-up, so the clock ends the race there before the
		// reset item; the right lane's extra time lets the car reach it.
		Item<Coin>("Coin", 0f, 15f);
		Item<Coin>("Coin", 0f, 25f);
		Item<Coin>("Coin", 3f, 40f);
		PowerUp("SpeedUp", 3f, 55f, Collectable.CollectableEnum.SPEED_INCREMENT);
		PowerUp("TimeUp", 3f, 75f, Collectable.CollectableEnum.TIME_INCREMENT);
		PowerUp("SpeedDown", -3f, 40f, Collectable.CollectableEnum.SPEED_DECREMENT);
		PowerUp("TimeDown", -3f, 60f, Collectable.CollectableEnum.TIME_DECREMENT);
		Item<Coin>("Coin", -3f, 80f);
		Item<Reset>("Reset", 0f, 150f, 12f);

		// The sign starts on its first texture, Sign_Red; Program prints the name of whatever
		// texture this renderer shows.
		Sinal sign = Add<Renderer>("Sign", new Vector3(8f, 0f, 30f)).gameObject.AddComponent<Sinal>();
		sign.textures = new[] { new Texture2D { name = "Sign_Red" }, new Texture2D { name = "Sign_Yellow" }, new Texture2D { name = "Sign_Green" } };
		sign.renderer.material.mainTexture = sign.textures[0];
		Add<NormalAdjustment>("Ramp_Marker", new Vector3(0f, 5f, 112f));
		// Program reads this renderer's texture as a WebCamTexture to show whether the camera is
		// on.
		Add<Renderer>("Screen", new Vector3(-10f, 3f, 0f)).gameObject.AddComponent<Webcam>();

		// The scene loads: every script starts.
		EngineHost.RunFrame();
	}

	/// <summary>
	/// Sends OnMouseDown to every component of the first object with that name, as a tap would. The
	/// result is false only when no such object exists, even if nothing answers the message.
	/// </summary>
	public static bool Click(string name)
	{
		GameObject target = GameObject.Find(name);
		if (target)
			target.SendMessage("OnMouseDown");
		return target;
	}

	/// <summary>
	/// The key counts as pressed for exactly one frame, because RunFrame clears keysDown at its
	/// end.
	/// </summary>
	public static void Key(KeyCode key)
	{
		Input.keysDown.Add(key);
		EngineHost.RunFrame();
	}

	/// <summary>
	/// Runs seconds / 0.02 frames, rounded to the nearest whole number with ties to even: 1.5
	/// seconds gives 75 frames, 0.01 gives 0.5 and so no frame, and a negative time gives none.
	/// </summary>
	public static void Wait(float seconds)
	{
		for (int frame = 0; frame < System.Math.Round(seconds / Time.deltaTime); frame++)
			EngineHost.RunFrame();
	}
}
