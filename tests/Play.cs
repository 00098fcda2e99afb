using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the console player's own scene and commands, in a new folder that holds AndroidSim's picture
// folder D:/WallpaperTester, and keeps what the scripts print.
static class Play {
	public static StringWriter Output;

	// Pictures of these sizes (width, height, width, height...) as PNG files, and a 60x40 JPEG.
	public static void Start(params int[] sizes) {
		Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
		if (sizes.Length == 0) sizes = new[] { 640, 480, 300, 600, 500, 500, 800, 200 };
		Pictures("D:/WallpaperTester", sizes);
		File.Copy(Path.Combine(AppContext.BaseDirectory, "data", "land.jpg"), "D:/WallpaperTester/land.jpg");
		GameController.flg_bg = GameController.flg_swipMode = GameController.flg_frame = GameController.flg_time = 0;
		GameController.flg_particle = 4;
		GameController.tiledBgAddress = string.Empty;
		Output = new StringWriter();
		Console.SetOut(Output);
		Player.Start();
	}

	public static void Pictures(string folder, int[] sizes) {
		Directory.CreateDirectory(folder);
		for (int i = 0; i < sizes.Length; i += 2)
			File.WriteAllBytes(Path.Combine(folder, "p" + (i / 2).ToString("00") + ".png"), new Texture2D(sizes[i], sizes[i + 1]).EncodeToPNG());
	}

	public static void Run(params string[] commands) {
		foreach (string command in commands) Player.Command(command);
	}

	public static GameObject Find(string name) { return GameObject.Find(name); }

	public static Vector3 Camera { get { return UnityEngine.Camera.main.transform.position; } }

	// The active objects of the scene whose name starts so, children included.
	public static List<GameObject> All(string prefix) {
		return Host.objects.FindAll(go => go.name.StartsWith(prefix) && go.activeInHierarchy);
	}

	public static void Near(Vector3 expected, Vector3 actual, float within = 0.05f) {
		Assert.True((expected - actual).magnitude < within, "expected " + expected + " got " + actual);
	}

	// A photo carries its picture: the longer side 1, the shorter its ratio.
	public static void CarriesItsPicture(GameObject photo) {
		Texture tex = photo.renderer.material.mainTexture;
		float longer = Math.Max(tex.width, tex.height);
		Assert.Equal(tex.width / longer, photo.transform.localScale.x, 3);
		Assert.Equal(tex.height / longer, photo.transform.localScale.y, 3);
	}
}
