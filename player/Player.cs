// The console player: does the host's part for the scripts on the stand-in engine. It starts the
// scene, then reads one command a line from standard input (see README.md).
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Runs the scripts' scene from the console: Main builds the starting scene, then hands each line
/// of standard input to Command until input ends. Command echoes the line, splits it into a verb
/// and the rest, and drives Host, Screen, Resources or a named object. The click and wait verbs
/// advance frames through Host. The show verb prints active objects as an indented tree, and Find
/// searches below roots whose name doesn't match.
/// </summary>
public static class Player {
	static void Main() {
		Start();
		string line;
		while ((line = Console.ReadLine()) != null) Command(line);
	}

	// The starting scene: Main Camera, and GameObject with GameController and AndroidSim.
	public static void Start() {
		// Clears the objects, time and prefs of any earlier run before the scene is built.
		Host.Reset();
		new GameObject("Main Camera").AddComponent<Camera>();
		GameObject controller = new GameObject("GameObject");
		controller.AddComponent<GameController>();
		controller.AddComponent<AndroidSim>();
	}

	public static void Command(string line) {
		line = line.Trim();
		// Blank lines and lines starting with # are skipped without an echo.
		if (line.Length == 0 || line.StartsWith("#")) return;
		Console.WriteLine("> " + line);
		string[] words = line.Split(new[] { ' ' }, 2);
		string rest = words.Length > 1 ? words[1].Trim() : string.Empty;
		// At most three parts, so a send argument keeps its spaces: "send A m x y" gives "A", "m",
		// "x y".
		string[] args = rest.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		switch (words[0]) {
		case "scene":
			Resources.LoadScene(rest);
			break;
		case "screen":
			Screen.SetResolution(int.Parse(args[0]), int.Parse(args[1]), true);
			break;
		case "click":
			Host.Click(rest);
			Host.Frame();
			break;
		case "send":
			GameObject target = GameObject.Find(args[0]);
			if (target == null) Console.WriteLine("no active object " + args[0]);
			else target.SendMessage(args[1], args.Length > 2 ? args[2] : null);
			break;
		case "wait":
			// At 0.02 seconds a frame, "wait 1.5" runs 75 frames.
			Host.Wait(float.Parse(rest, CultureInfo.InvariantCulture));
			break;
		case "show":
			foreach (GameObject go in Host.Roots)
				if (rest.Length == 0 || go.name == rest) Show(go, 0);
				else Find(go.transform, rest);
			break;
		default:
			Console.WriteLine("unknown command: " + words[0]);
			break;
		}
	}

	/// <summary>
	/// A matching child prints at depth 0 with its whole subtree, which is not searched again.
	/// </summary>
	static void Find(Transform t, string name) {
		foreach (Transform child in t.children)
			if (child.name == name) Show(child.gameObject, 0); else Find(child, name);
	}

	// A line an active object: name, world position, forward, local scale, and its texture and floats.
	static void Show(GameObject go, int depth) {
		// An inactive object hides its whole subtree.
		if (!go.activeInHierarchy) return;
		Transform t = go.transform;
		StringBuilder line = new StringBuilder(new string(' ', depth * 2));
		line.Append(go.name).Append(" position=").Append(Format(t.position)).Append(" forward=").Append(Format(t.forward))
			.Append(" scale=").Append(Format(t.localScale));
		Renderer r = go.renderer;
		if (r != null && r.sharedMaterial != null) {
			Texture tex = r.sharedMaterial.mainTexture;
			if (tex != null) line.Append(" texture=").Append(tex.name.Length > 0 ? tex.name + " " : string.Empty).Append(tex.width).Append('x').Append(tex.height);
			foreach (var f in r.sharedMaterial.floats) line.Append(' ').Append(f.Key).Append('=').Append(f.Value.ToString("0.00", CultureInfo.InvariantCulture));
		}
		Console.WriteLine(line);
		foreach (Transform child in t.children) Show(child.gameObject, depth + 1);
	}

	static string Format(Vector3 v) {
		// For example, (1, 0.5, -2) prints as "1.00,0.50,-2.00".
		return string.Format(CultureInfo.InvariantCulture, "{0:0.00},{1:0.00},{2:0.00}", v.x, v.y, v.z);
	}
}
