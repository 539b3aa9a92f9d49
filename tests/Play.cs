/*
 * Helpers that restart the game as the example does and play its input lines, returning what was
 * printed.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text.Json.Nodes;
using com.beltelor.LORVARELGame;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Starts the game afresh as the example does, and plays the example's input lines, giving back what was printed.
static class Play {
	public const string toCars = "click 400 190", car1 = "click 276 177", level1 = "click 148 180", back = "click 76 60";
	public const string fast = "key RightArrow 240", next = "click 560 336";

	/// <summary>
	/// Static state is reset first: the LORVARELGame singleton through its private _instance field,
	/// and levels 2 to 13, unlocked up to open, so open = 5 unlocks levels 2 to 5. The config
	/// prefab is set after Setup, because Setup's Host.Clear empties the prefabs.
	/// </summary>
	public static string Start(bool android = false, Action<JsonNode> config = null, int open = 1) {
		Menu.state = Menu.STATE_MAIN;
		Drive.level = Drive.car = 1;
		for (var i = 2; i <= 13; i++) PlayerPrefs.SetInt("level" + i, i <= open ? 1 : 0);
		typeof(LORVARELGame).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Program.Setup(android);
		Host.prefabs["LORVARELConfig"] = new TextAsset { text = Json(config) };
		return Run("wait 1");
	}

	public static string Json(Action<JsonNode> config) {
		var json = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "LORVARELConfig.json")));
		if (config != null) config(json);
		return json.ToJsonString();
	}

	public static string Run(params string[] lines) {
		return Capture(() => { foreach (var line in lines) Program.Run(line); });
	}

	/// <summary>
	/// Console.Out is restored even if the action throws; tests run one at a time because they
	/// share it.
	/// </summary>
	public static string Capture(Action action) {
		var stdout = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		try {
			action();
		} finally {
			Console.SetOut(stdout);
		}
		return output.ToString();
	}

	public static string Show() { return Run("show"); }
	public static GameObject car { get { return GameObject.Find("car"); } }
}
