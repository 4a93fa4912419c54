// The host's part, which Unity's scene file, UI buttons and player would do: builds the scene in code (the
// stand-in's SceneManager.LoadScene builds it again on restart) and drives the player loop from typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Example
{
	/// <summary>
	/// Build assigns these on every scene load, so after a restart they name the rebuilt objects,
	/// and any reference kept from before still points at the old ones.
	/// </summary>
	public static CarControl car;
	public static GameObject glider, restartButton, background, tree, leaf, fan;
	public static Text score;
	public static Dictionary<string, GameObject> buttons;

	/// <summary>
	/// Run joins these names with '+', as in "right+space"; "none" maps to no keys, so its frames
	/// run with nothing held.
	/// </summary>
	static readonly Dictionary<string, KeyCode[]> keyNames = new Dictionary<string, KeyCode[]>
	{
		["none"] = new KeyCode[0],
		["right"] = new[] { KeyCode.RightArrow },
		["left"] = new[] { KeyCode.LeftArrow },
		["space"] = new[] { KeyCode.Space },
	};

	static void Main()
	{
		Start();
		string line;
		// Stops once the exit button has set the quit flag through Application.Quit, or when input
		// ends.
		while (!PlayerLoop.quit && (line = Console.ReadLine()) != null)
			Console.WriteLine(Run(line) ? Status() : "unknown: " + line);
	}

	// Loads the scene and runs its first frame, as the player does before anything can be clicked.
	public static void Start()
	{
		PlayerLoop.Load("Game", Build);
		PlayerLoop.Step();
	}

	/// <summary>
	/// PlayerLoop.Load calls this after clearing the scene, both at start and when a queued scene
	/// load runs, so every object and static field is made anew here.
	/// </summary>
	static void Build()
	{
		Add<GameStart>("Menu", 0, 0);
		restartButton = Make("RestartButton", 0, 0, false);
		var carObject = Make("Car", 0, -2.5f);
		// Added before breaking and wind, so this is the AudioSource that GetComponent finds and
		// whose pitch Status prints.
		carObject.AddComponent<AudioSource>();
		car = carObject.AddComponent<CarControl>();
		car.breaking = carObject.AddComponent<AudioSource>();
		car.wind = carObject.AddComponent<AudioSource>();
		car.body = Make("Body", 0, -2.5f);
		car.wheelLeft = Make("WheelLeft", -1, -3);
		car.wheelRight = Make("WheelRight", 1, -3);
		car.planeRotation = Make("GliderPivot", 0, -2);
		car.plane = glider = Make("Glider", 0, -1.2f);
		car.car = carObject;
		car.button = restartButton;
		// Touch only reports pairs where one box is a trigger, so this 1 by 0.5 box is what brings
		// contacts with the ground and with bird clones to the glider's scripts, GameOver among
		// them.
		var trigger = glider.AddComponent<Collider2D>();
		trigger.isTrigger = true;
		trigger.size = new Vector2(1, 0.5f);
		var gameOver = glider.AddComponent<GameOver>();
		gameOver.player = carObject;
		gameOver.button = restartButton;
		Add<Collider2D>("Ground", 0, -3.5f).size = new Vector2(40, 1);

		var bird = Make("Bird", 0, 0);
		bird.AddComponent<Collider2D>();
		// Out of the scene list, the template is neither stepped nor touched; only its clones,
		// named "Bird(Clone)", play and are counted by Status.
		PlayerLoop.scene.Remove(bird);
		// Inactive until the play command switches it on, so no birds come before that.
		var spawner = Add<BirdSpawner>("Spawner", 0, 0, false);
		spawner.player = carObject;
		spawner.Bird = bird;
		spawner.spawnValues = new Vector3(glider.transform.position.x, 3, 0);

		score = Add<Text>("Score", 0, 4.5f);
		score.gameObject.AddComponent<Score>();
		var scroll = Add<RandomBackground>("Background", 0, 0);
		background = scroll.gameObject;
		scroll.scrollSpeed = 1;
		scroll.tileSizeZ = 2;
		var trees = Add<RandomTree>("Tree", 12, -3);
		tree = trees.gameObject;
		trees.trees = Sprites("tree", 2);
		trees.speed = 4;
		trees.treeRenderer = tree.AddComponent<SpriteRenderer>();
		var leafs = Add<LeafControl>("Leaf", -5, 3);
		leaf = leafs.gameObject;
		leafs.leafs = Sprites("leaf", 5);
		leafs.leafRenderer = leaf.AddComponent<SpriteRenderer>();
		var fanControl = Add<FanControl>("Fan", -6, -4);
		fan = fanControl.gameObject;
		fanControl.target = glider;
		fanControl.targetSpeed = 45;

		buttons = new Dictionary<string, GameObject>
		{
			["play"] = spawner.gameObject,
			["pause"] = Add<ButtonStop>("Pause", 0, 0, false).gameObject,
			["restart"] = Add<ButtonRestart>("Restart", 0, 0, false).gameObject,
			["exit"] = Add<Exit>("Exit", 0, 0, false).gameObject,
		};
	}

	// A button click switches its object on, then a frame runs; KEYS SECONDS holds the keys at 60 frames a second.
	public static bool Run(string line)
	{
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 1 && buttons.ContainsKey(words[0]))
		{
			buttons[words[0]].SetActive(true);
			PlayerLoop.Step();
			return true;
		}
		// An empty line gives no words, so FirstOrDefault is null and names is empty; the length
		// check then rejects the line.
		var names = words.FirstOrDefault()?.Split('+') ?? new string[0];
		if (words.Length != 2 || !names.All(keyNames.ContainsKey) || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
			return false;
		var keys = names.SelectMany(name => keyNames[name]).ToArray();
		// For "left 0.4" this runs Math.Round(0.4 × 60) = 24 frames; a time under half a frame, or
		// a negative one, runs none but is still accepted.
		for (int frame = 0; frame < Math.Round(seconds / PlayerLoop.frame); frame++)
			PlayerLoop.Step(keys);
		return true;
	}

	/// <summary>
	/// The invariant culture makes decimals print with a dot; a renderer without a sprite prints an
	/// empty name.
	/// </summary>
	static string Status() => string.Format(CultureInfo.InvariantCulture,
		"time {0:0.00} score {1} car {2:0.00} pitch {3:0.00} brake {4} wind {5} glider {6:0.00} {7:0} birds {8} restart {9} timeScale {10} background {11:0.00} tree {12:0.00} {13} leaf {14} {15:0} fan {16:0}",
		Time.time, score.text, car.transform.position.x, car.GetComponent<AudioSource>().pitch, car.breaking.isPlaying, car.wind.isPlaying,
		glider.transform.position.y, car.planeRotation.transform.rotation.eulerAngles.z, PlayerLoop.scene.Count(o => o.name == "Bird(Clone)"),
		restartButton.activeSelf, Time.timeScale, background.transform.position.x, tree.transform.position.x,
		tree.GetComponent<SpriteRenderer>().sprite?.name, leaf.GetComponent<SpriteRenderer>().sprite?.name,
		leaf.transform.rotation.eulerAngles.z, fan.transform.rotation.eulerAngles.z);

	/// <summary>
	/// The GameObject constructor already adds the object to the scene; each Step skips an inactive
	/// one until SetActive(true).
	/// </summary>
	static GameObject Make(string name, float x, float y, bool active = true)
	{
		var gameObject = new GameObject(name);
		gameObject.transform.position = new Vector3(x, y, 0);
		gameObject.SetActive(active);
		return gameObject;
	}

	static T Add<T>(string name, float x, float y, bool active = true) where T : Component, new() => Make(name, x, y, active).AddComponent<T>();

	/// <summary>
	/// Numbering starts at 1, so Sprites("tree", 2) gives tree1 and tree2.
	/// </summary>
	static Sprite[] Sprites(string name, int count) => Enumerable.Range(1, count).Select(i => new Sprite { name = name + i }).ToArray();
}
