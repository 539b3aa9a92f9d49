// Plays Unity's part for the game: the scene, the prefabs, stand-in levels, frames at 60 a second driven by input lines,
// and a text screen. The argument "android" runs it as an Android player.
using System;
using UnityEngine;

public static class Program {
	public static void Main(string[] args) {
		Setup(args.Length > 0 && args[0] == "android");
		Host.Frame();
		string line;
		while (!Host.quitting && (line = Console.ReadLine()) != null) Run(line);
	}

	public static void Setup(bool android) {
		Host.Clear();
		Application.platform = android ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer;

		var car = Host.Prefab("car");
		car.AddComponent<Rigidbody>();
		car.AddComponent<MeshCollider>();
		car.AddComponent<MeshFilter>();
		car.AddComponent<Renderer>();
		car.AddComponent<AudioSource>();
		car.AddComponent<Drive>();
		for (var i = 1; i <= 8; i++) Host.Prefab("car" + i);
		Host.Prefab("coinSound").AddComponent<AudioSource>().playOnAwake = true;
		Host.levelBuilder = BuildLevel;

		var camera = new GameObject("Main Camera");
		camera.transform.position = new Vector3(0, 2, -10);
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioSource>();
		camera.AddComponent<LevelController>();
		camera.AddComponent<Menu>();
	}

	// The same stand-in for every level: ground, a coin, a gap that a fast car clears, and past it the finish.
	static void BuildLevel(string name) {
		var level = new GameObject("Level");
		Box(level, "ground", 12.5f, -1, 35, 2);
		Box(level, "ground", 48, -2, 24, 2);
		Box(level, "coin", 10, 0.5f, 1, 2).isTrigger = true;
		Box(level, "finish", 50, 0, 1, 4).isTrigger = true;
	}

	static BoxCollider Box(GameObject level, string name, float x, float y, float width, float height) {
		var box = new GameObject(name) { tag = name };
		box.transform.parent = level.transform;
		box.transform.position = new Vector3(x, y, 0);
		var collider = box.AddComponent<BoxCollider>();
		collider.size = new Vector3(width, height, 1);
		return collider;
	}

	// click X Y | key NAME [N] | touch X Y [N] | wait N | show
	public static void Run(string line) {
		var w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		Func<int, int> arg = i => w.Length > i ? int.Parse(w[i]) : 1;
		switch (w.Length > 0 ? w[0] : "") {
		case "click":
			Host.click = new Vector2(arg(1), arg(2));
			Frames(2);
			break;
		case "key":
			var key = (KeyCode)Enum.Parse(typeof(KeyCode), w[1]);
			Input.held.Add(key);
			Frames(arg(2));
			Input.held.Remove(key);
			Frames(1);
			break;
		case "touch":
			Input.touches = new[] { new Touch { position = new Vector2(arg(1), arg(2)) } };
			Frames(arg(3));
			Input.touches = new Touch[0];
			break;
		case "wait":
			Frames(arg(1));
			break;
		case "show":
			foreach (var d in Host.drawn) Console.WriteLine(d);
			foreach (var g in Host.objects) Console.WriteLine("object " + g.name + " " + g.transform.position);
			break;
		case "":
			break;
		default:
			Console.WriteLine("unknown input: " + line);
			break;
		}
	}

	static void Frames(int n) {
		for (var i = 0; i < n && !Host.quitting; i++) Host.Frame();
	}
}
