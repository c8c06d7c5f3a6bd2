// The game's four scenes, built in code from blank placeholder objects (no art): a field-named
// child for each panel, label, object, transform, clip or texture that the components expect.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Scenes
{
	/// <summary>Pipe difficulty steps in seconds of play: easy only before the first.</summary>
	public static readonly float[] PipeTiming = { 20, 40, 60, 80, 100, 120, 140 };

	/// <summary>
	/// Fill sizes each null array field by looking up its field name here. An array field of a
	/// placeholder type that is missing from this table makes Fill throw KeyNotFoundException.
	/// Fields set before Fill, such as characterNameSubPanels in Menu, are never looked up.
	/// </summary>
	static readonly Dictionary<string, int> arrayLengths = new Dictionary<string, int>
	{
		{ "characterNameSubPanels", 7 }, { "characters", 7 }, { "vacuum", 7 }, { "heartFills", 3 },
		{ "Upgrade1Notch", 5 }, { "Upgrade2Notch", 5 }, { "Upgrade3Notch", 5 }, { "Upgrade4Notch", 5 },
	};

	/// <summary>
	/// Session.Start calls this before it loads scene 0. The load command passes either an index or
	/// a name on to UnityHost.LoadLevel. The Demo scene holds one GameObject with only a Demo
	/// component.
	/// </summary>
	public static void Register()
	{
		UnityHost.RegisterScene(0, "Splash", Splash);
		UnityHost.RegisterScene(1, "Menu", Menu);
		UnityHost.RegisterScene(2, "Demo", () => new GameObject("Demo").AddComponent<Demo>());
		UnityHost.RegisterScene(3, "Game", Game);
	}

	/// <summary>
	/// The parent is set before localPosition, so x, y and z are relative to the parent. For
	/// example, Make("EndPoint", pipe, 0, 0, 10) sits 10 units along z from its pipe; with no
	/// parent the position is in world space.
	/// </summary>
	static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>
	/// Audio clips and textures are assets with no place in the hierarchy, so they get no
	/// GameObject. Every other type gets a child named after the field, and component types are
	/// added to that child.
	/// </summary>
	static object Part(Type type, string name, Transform parent)
	{
		if (type == typeof(AudioClip)) return new AudioClip { name = name };
		if (type == typeof(Texture2D)) return new Texture2D { name = name };
		GameObject go = Make(name, parent);
		if (type == typeof(GameObject)) return go;
		if (type == typeof(Transform)) return go.transform;
		Component c = go.AddComponent(type);
		if (c is UIPanel panel) panel.alpha = 0;
		return c;
	}

	/// <summary>Gives each empty public field of a placeholder type its own child; panels start hidden.</summary>
	static void Fill(Component c)
	{
		// Only fields of these types, or arrays of them, are filled; fields of any other type keep
		// their value.
		var types = new[] { typeof(UIPanel), typeof(UILabel), typeof(UIToggle), typeof(GameObject), typeof(Transform), typeof(AudioClip), typeof(Texture2D) };
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type type = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
			// Fields already set are skipped, so values a builder assigns before calling Fill
			// survive. Examples are babyCartTransform and sfx in Game, and characterNameSubPanels
			// in Menu.
			if (f.GetValue(c) != null || Array.IndexOf(types, type) < 0) continue;
			if (!f.FieldType.IsArray) { f.SetValue(c, Part(type, f.Name, c.transform)); continue; }
			Array parts = Array.CreateInstance(type, arrayLengths[f.Name]);
			for (int i = 0; i < parts.Length; i++) parts.SetValue(Part(type, f.Name + i, c.transform), i);
			f.SetValue(c, parts);
		}
	}

	static void Hide(params Transform[] parts)
	{
		foreach (Transform t in parts) t.gameObject.SetActive(false);
	}

	static void HideNotches(UpgradeMenu upgrades)
	{
		foreach (Transform[] notches in new[] { upgrades.Upgrade1Notch, upgrades.Upgrade2Notch, upgrades.Upgrade3Notch, upgrades.Upgrade4Notch }) Hide(notches);
	}

	static void Splash()
	{
		new GameObject("GooglePlayManager").AddComponent<GooglePlayManager>();
		MoveToMenu move = new GameObject("Splash").AddComponent<MoveToMenu>();
		move.scene = 1;
		move.time = 1;
	}

	static void Menu()
	{
		GameObject root = Make("MainMenu");
		FR_MainMenu menu = root.AddComponent<FR_MainMenu>();
		UpgradeMenu upgrades = root.AddComponent<UpgradeMenu>();
		menu.characters = Make("characters").transform;
		// Seven character children are spaced 2.5 units apart along x, from character0 at 0 to
		// character6 at 15.
		for (int i = 0; i < 7; i++) Make("character" + i, menu.characters, i * 2.5f);
		menu.characterNameTransform = Make("characterNameTransform", root.transform).transform;
		menu.characterNameSubPanels = new UIPanel[7];
		// These panels are built before Fill, so Fill skips the field. They are named
		// characterName0 to characterName6 and, like every panel that Part makes, start at alpha
		// 0.
		for (int i = 0; i < 7; i++) menu.characterNameSubPanels[i] = (UIPanel)Part(typeof(UIPanel), "characterName" + i, menu.characterNameTransform);
		menu.basePanel = Make("basePanel", root.transform).transform;
		Box(menu.basePanel.gameObject, new Vector3(10, 10, 1));
		menu.Character1Price = 1000;
		menu.Character2Price = 2000;
		menu.Character3Price = 3000;
		menu.Character4Price = 4000;
		menu.Character5Price = 5000;
		menu.Character6Price = 6000;
		Fill(menu);
		Fill(upgrades);
		// Part left every filled panel at alpha 0, and this line shows only these two button
		// panels again.
		menu.buttonPanel_1.alpha = menu.buttonPanel_2.alpha = 1;
		// CharacterBuy and CharacterSelect get their values from Fill, so this line has to stay
		// after it.
		Hide(menu.characters, menu.characterNameTransform, menu.CharacterBuy.transform, menu.CharacterSelect.transform);
		HideNotches(upgrades);
		new GameObject("Banner").AddComponent<GoogleMobileAdsScript>();
		GameObject logo = Make("Logo");
		logo.AddComponent<GUITexture>();
		logo.AddComponent<RandomizeColor>();
	}

	static void Game()
	{
		GameObject prefabs = Make("Prefabs");
		// Every template built below sits under this inactive object, so none of them is active in
		// the hierarchy; generationManager is only handed references to them.
		prefabs.SetActive(false);

		GameObject runner = Make("Runner");
		runner.tag = "Player";
		CharacterController controller = runner.AddComponent<CharacterController>();
		controller.height = 0.5f;
		controller.radius = 0.2f;
		// With height 0.5 and center 0.25, the capsule runs from y 0 to y 0.5, so its bottom sits
		// at the runner's origin.
		controller.center = new Vector3(0, 0.25f, 0);
		runner.AddComponent<Animator>();
		runner.AddComponent<HashIDs>();
		playerMovement movement = runner.AddComponent<playerMovement>();
		playerCollision collision = runner.AddComponent<playerCollision>();
		runner.AddComponent<AudioSource>();
		runner.AddComponent<setSound>();
		movement.babyCartTransform = Make("babyCart", runner.transform).transform;
		movement.babyCartTransform.gameObject.AddComponent<Animator>();
		// This is set before Fill, which skips non-null fields. sfx has no entry in arrayLengths,
		// so leaving it null would make Fill throw.
		collision.sfx = new[] { new AudioClip { name = "coin" }, new AudioClip { name = "jump" }, new AudioClip { name = "crash" }, new AudioClip { name = "piggy bank" }, new AudioClip { name = "power-up" } };
		Fill(movement);
		Fill(collision);
		Hide(movement.characters);
		Hide(collision.vacuum);
		Hide(movement.babyCartTransform, movement.flyingDiskTransform, collision.PiggyBankGui.transform, collision.ToyScore.transform);

		GameObject sceneManager = Make("SceneManager", runner.transform);
		sceneManager.tag = "SceneManager";
		generationManager generation = sceneManager.AddComponent<generationManager>();
		generation.pipeTiming = PipeTiming;
		generation.coinPrefab = Coin("Coin", prefabs.transform, 0, 0);
		// Each list holds one pipe, with its obstacle centred at z 5. The pillar spans x -1.2 to
		// -0.6 and y 0 to 1.2. The low bar spans y 0 to 0.2, the high bar y 0.35 to 1.2, and both
		// are 3 wide.
		generation.easyPipeList = new[] { Pipe("EasyPipe", prefabs.transform, "Pillar", new Vector3(-0.9f, 0.6f, 5), new Vector3(0.6f, 1.2f, 4)) };
		generation.mediumPipeList = new[] { Pipe("MediumPipe", prefabs.transform, "LowBar", new Vector3(0, 0.1f, 5), new Vector3(3, 0.2f, 0.2f)) };
		generation.hardPipeList = new[] { Pipe("HardPipe", prefabs.transform, "HighBar", new Vector3(0, 0.775f, 5), new Vector3(3, 0.85f, 0.2f)) };
		generation.babyCartPipe = Make("BabyCartPipe", prefabs.transform).transform;
		// The baby cart pipe holds only its end point, 10 units along z, with no obstacle and no
		// coins.
		Make("EndPoint", generation.babyCartPipe, 0, 0, 10).tag = "EndPoint";
		string[] names = { "Vacuum", "Heart", "Baby Cart", "Clock", "Piggy Bank", "Flying Disk" };
		generation.powerUps = new Transform[names.Length];
		// The cast from i ties each name to PowerUpType by position: Vacuum is 0, Heart is Life at
		// 1, and Flying Disk is 5. Reordering either list gives pickups the wrong type. Toy, 6, is
		// kept apart in toys.
		for (int i = 0; i < names.Length; i++) generation.powerUps[i] = Pickup(names[i], prefabs.transform, (powerUp.PowerUpType)i);
		generation.toys = new[] { Pickup("Toy", prefabs.transform, powerUp.PowerUpType.Toy) };

		GameObject camera = Make("Main Camera", null, 0, 1.3f, -2.25f);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<cameraMovement>().obj = runner.transform;

		GameObject gui = Make("GUI");
		gui.tag = "GUI";
		GameMenu menu = gui.AddComponent<GameMenu>();
		UpgradeMenu upgrades = gui.AddComponent<UpgradeMenu>();
		menu.basePlayer = runner.transform;
		Fill(menu);
		Fill(upgrades);
		menu.gameScreen.alpha = menu.gameScore.alpha = 1;
		Hide(menu.babyCartFlash, menu.heartFills[1], menu.heartFills[2]);
		HideNotches(upgrades);

		Make("EndPoint", Make("Master_Pipe_01").transform, 0, 0, 10).tag = "EndPoint";

		GameObject water = Make("Water", null, 0, -0.5f, 0);
		water.AddComponent<Renderer>().material = new Material { name = "water", mainTexture = new Texture2D { name = "water" } };
		water.AddComponent<MeshFilter>().mesh = new Mesh();
		water.AddComponent<Waves>().offsetY = true;
	}

	static Transform Coin(string name, Transform parent, float x, float z)
	{
		GameObject coin = Make(name, parent, x, 0.25f, z);
		coin.tag = "Coin";
		Box(coin, new Vector3(0.3f, 0.3f, 0.3f), true);
		coin.AddComponent<rotate>();
		return coin.transform;
	}

	static Transform Pickup(string name, Transform parent, powerUp.PowerUpType type)
	{
		GameObject pickup = Make(name, parent, 0, 0.25f, 0);
		pickup.tag = "PowerUp";
		Box(pickup, new Vector3(0.4f, 0.4f, 0.4f), true);
		pickup.AddComponent<powerUp>().type = type;
		return pickup.transform;
	}

	/// <summary>A pipe 10 long: one obstacle, three hidden coin paths (two shown by its levelManager) and a power-up spot.</summary>
	static Transform Pipe(string name, Transform parent, string obstacle, Vector3 center, Vector3 size)
	{
		GameObject pipe = Make(name, parent);
		Make("EndPoint", pipe.transform, 0, 0, 10).tag = "EndPoint";
		Box(Make(obstacle, pipe.transform, center.x, center.y, center.z), size);
		// Each pair gives the x and starting z of a path of four coins one unit apart. Path 0 runs
		// at x 0 from z 1 to 4, path 1 at x 0 from z 6 to 9, and path 2 at x 0.9 from z 2 to 5.
		float[][] paths = { new float[] { 0, 1 }, new float[] { 0, 6 }, new float[] { 0.9f, 2 } };
		var coinPaths = new Transform[paths.Length];
		for (int i = 0; i < paths.Length; i++)
		{
			coinPaths[i] = Make("CoinPath" + i, pipe.transform).transform;
			for (int j = 0; j < 4; j++) Coin("Coin", coinPaths[i], paths[i][0], paths[i][1] + j);
			coinPaths[i].gameObject.SetActive(false);
		}
		levelManager level = pipe.AddComponent<levelManager>();
		level.amtToSpawn = 2;
		level.coinPaths = coinPaths;
		// The power-up spot is at x 0, z 8, which is where path 1's third coin sits.
		level.powerUpSpawn = Make("PowerUpSpawn", pipe.transform, 0, 0.25f, 8).transform;
		return pipe.transform;
	}
}
