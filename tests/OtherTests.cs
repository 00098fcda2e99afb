using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

public class OtherTests {
	static void Scene(params string[] lines) {
		Play.Start();
		File.WriteAllLines("test.scene", lines);
		Play.Run("scene test.scene");
	}

	[Fact]
	public void WallControllerPansAndPassesClockTapsToThePhone() {
		Scene("wall WallController", "clock_collider Collider position=0,0,10 scale=2,2,1", "layers", "  l0", "  l1");
		Play.Run("wait 0.1", "send wall resetCameraPosition 1", "wait 2");
		Assert.Equal(8.8446f - 0.6f * 3.3999f, Play.Camera.x, 2);
		Play.Run("send wall resetCameraPosition 0.5", "wait 2", "send wall shootRay 10,10");
		Assert.DoesNotContain("android", Play.Output.ToString());
		Play.Run("send wall shootRay 240,400");
		Assert.Contains("wallInstance.startAlarmIntent()", Play.Output.ToString());
		PlayerPrefs.SetInt("autoSceneSwitch", 0);
		Play.Run("send wall changeScene", "send wall printChildNames layers", "send wall printPref prefSeason");
		Assert.Contains("season: winter, weather: 0, daytime: night, autochange: 0", Play.Output.ToString());
		Assert.Contains("0: l0\n1: l1\n", Play.Output.ToString().Replace("\r", ""));
		Assert.Contains("nothing match key", Play.Output.ToString());
	}

	[Fact]
	public void PanelsSpinAndShowARandomLoadedPictureTheLowDetailOnesWhenHDIsOff() {
		Play.Start();
		Play.Pictures("hd", new[] { 64, 32, 64, 64 });
		Play.Pictures("ld", new[] { 32, 16, 32, 32 });
		File.WriteAllLines("test.scene", new[] { "loader ImageLoader addr=hd/p00,hd/p01,hd/p05,hd/p01 addrLD=ld/p00,ld/p05,ld/p05,ld/p01 extension=PNG",
			"panel1 ImageLooper MeshRenderer", "panel2 ImageLooper MeshRenderer", "panels Controller ImageBlocks=panel2 IsHD=false" });
		Play.Run("scene test.scene", "wait 0.1");
		Vector3 forward = Play.Find("panel1").transform.forward;
		Play.Run("wait 31");
		Assert.Equal(new[] { 32, 64 }, ImageLoader.texList.ConvertAll(t => t.height));
		Assert.Equal(new[] { 16, 32 }, ImageLoader.texListLD.ConvertAll(t => t.height));
		Assert.Contains("File doesn't exist", Play.Output.ToString());
		Assert.NotEqual(forward, Play.Find("panel1").transform.forward);
		Assert.Contains(Play.Find("panel1").renderer.sharedMaterial.mainTexture, ImageLoader.texList);
		Assert.Contains(Play.Find("panel2").renderer.sharedMaterial.mainTexture, ImageLoader.texListLD);
	}

	[Fact]
	public void SmallBehavioursDoWhatTheirCodeSays() {
		Scene("spinner Rotate speed=90", "matrix RotateMaterial MeshRenderer", "uv UVScroller MeshRenderer", "uvx UVScroller_X MeshRenderer",
			"layers Testscrolling", "  l0 MeshRenderer", "  l1 MeshRenderer", "  l2 MeshRenderer", "  l3 MeshRenderer", "  l4 MeshRenderer",
			"static StaticTexture _image=EMPTY", "test TestGameObject", "names printName");
		Play.Find("spinner").GetComponent<Rotate>().SetRotation(true);
		Play.Run("wait 1", "send names printNames");
		Play.Near(new Vector3(-1, 0, 0), Play.Find("spinner").transform.forward);
		Assert.Equal(0.125f, Play.Find("matrix").renderer.material.matrices["_Matrix0"].m13);
		Assert.Equal(0.15f, Play.Find("uv").renderer.material.floats["_xoffset"], 3);
		Assert.Equal(0.025f, Play.Find("uvx").renderer.material.floats["_yoffset"], 3);
		Assert.Equal(0.025f, Play.Find("l4").renderer.material.floats["_xoffset"], 3);
		Assert.Equal("EMPTY", Play.Find("static").renderer.material.mainTexture.name);
		Assert.Equal(4, Play.Find("static").GetComponent<MeshFilter>().mesh.vertices.Length);
		Assert.Contains("collage position(10.0, 10.0, 16.0)\nstruct gameobj(10.0, 10.0, 16.0)", Play.Output.ToString().Replace("\r", ""));
		Play.Run("wait 4");
		Assert.Equal(2, Play.Find("photoCollege_ver3_set1(Clone)").animation["VER3_ANI"].speed);
		Assert.True(Play.Find("photoCollege_ver3_set1(Clone)").animation.isPlaying);
		Assert.Contains("names", Play.Output.ToString());
	}

	[Fact]
	public void ConverterResamplesATextureAndSavesItAsPNG() {
		Texture2D source = new Texture2D(2, 1);
		source.SetPixels(new[] { new Color(0, 0, 0), new Color(1, 1, 1) });
		Texture2D scaled = Converter.ScaleTexture(source, 4, 2);
		Assert.Equal(4, scaled.width);
		Assert.Equal(new[] { 0, 0, 0.5f, 1 }, System.Array.ConvertAll(scaled.GetPixels(0), c => c.r)[0..4]);
		string dir = Directory.CreateTempSubdirectory().FullName;
		Converter.saveToFile(scaled, dir, "scaled.png");
		Texture2D saved = new Texture2D(2, 2);
		Assert.True(saved.LoadImage(File.ReadAllBytes(Path.Combine(dir, "scaled.png"))));
		Assert.Equal(scaled.height, saved.height);
		Assert.Equal(System.Array.ConvertAll(scaled.GetPixels(), c => (int)(c.r * 255 + 0.5f)), System.Array.ConvertAll(saved.GetPixels(), c => (int)(c.r * 255 + 0.5f)));
	}

	[Fact]
	public void AnEnumeratableActionThreadStepsOnAThreadOfItsOwnAndRunsTheTasksItYields() {
		List<string> steps = new List<string>();
		ManualResetEventSlim done = new ManualResetEventSlim();
		int caller = Thread.CurrentThread.ManagedThreadId;
		IEnumerator Work(UnityThreading.ThreadBase thread) {
			steps.Add("first");
			yield return null;
			steps.Add(Thread.CurrentThread.ManagedThreadId == caller ? "same thread" : "own thread");
			yield return new UnityThreading.Task(() => steps.Add("task"));
			steps.Add("last");
			done.Set();
		}
		new UnityThreading.EnumeratableActionThread(Work);
		Assert.True(done.Wait(5000));
		Assert.Equal(new[] { "first", "own thread", "task", "last" }, steps);
	}
}
