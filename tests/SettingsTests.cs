using System.Linq;
using UnityEngine;
using Xunit;

public class SettingsTests {
	[Fact]
	public void ANewThemeEndsTheRunningOneAndTheLoadingScreen() {
		Play.Start();
		string[] themes = { "SlideshowController", "CollageController", "PicDropController", "RopeController", "SlideshowController" };
		foreach (string theme in themes) {
			Play.Run("click showLoadingScreen", "wait 0.1");
			Assert.NotNull(Play.Find("LoadingScreen(Clone)"));
			Play.Run("click reload_filepath", "wait 1");
			Assert.Null(Play.Find("LoadingScreen(Clone)"));
			Assert.Equal(theme + "(Clone)", Host.Roots.Single(go => go.name.EndsWith("Controller(Clone)")).name);
		}
		Assert.Equal(new[] { "Main Camera", "GameObject", "SlideshowController(Clone)" },
			Host.Roots.Where(go => !go.name.StartsWith("picturePlane")).Select(go => go.name));
	}

	[Fact]
	public void SettingsReachTheRunningTheme() {
		Play.Start();
		Play.Run("click rope", "wait 1", "click change speed", "click change bg", "wait 0.1");
		Assert.Equal(3, Play.Find("RopeController(Clone)").GetComponent<RopeController>().scrollSpeed);
		Assert.Equal(20, GameController.flg_bg);
		Assert.Equal("bgtex20", Play.Find("rope_bgl(Clone)").renderer.material.mainTexture.name);

		Play.Run("send GameObject startPicDrop D:/WallpaperTester", "wait 0.1", "click change speed", "click snow");
		Assert.Equal(6, Play.Find("PicDropController(Clone)").GetComponent<DropPicController>().dropDelay);
		Assert.Equal(1, GameController.flg_particle);
		Assert.Equal(1, Play.Find("drop_SnowParticle(Clone)").GetComponent<ParticleEmitter>().minEmission);

		Play.Run("click collage", "wait 3", "click change speed", "click rain", "click leaf", "click light", "wait 0.1");
		Assert.Equal((0.1f + 0.9f * 9 * 0.01f) * 0.4f, Play.Find("CollageController(Clone)").GetComponent<CollageController>().cameraSpeed, 4);
		Assert.Equal(3, GameController.flg_particle);
		Assert.Equal(0, GameController.flg_particleOption);
		Assert.Null(Play.Find("CollageLeaveParticle(Clone)"));
		Assert.Equal(10, Play.Find("CollageFlowerParticle(Clone)").GetComponent<ParticleEmitter>().maxEmission);
		Play.Run("click bg1", "wait 0.1");
		Assert.Equal("bgtex1", Play.Find("photoCollege_bgs(Clone)").renderer.material.mainTexture.name);

		Vector3 camera = Play.Camera;
		Play.Run("click display mode", "wait 3");
		Assert.Equal(0, GameController.flg_swipMode);
		Assert.NotEqual(camera, Play.Camera);
	}

	[Fact]
	public void OrientationQualityTrialAndReloadingPictures() {
		Play.Start();
		Play.Run("click lan");
		Assert.Equal(800, Screen.width);
		Play.Run("click por");
		Assert.Equal(480, Screen.width);
		Play.Run("send GameObject setQuality 2");
		Assert.Equal(2, QualitySettings.GetQualityLevel());
		Play.Run("click buy");
		Assert.True(GameController.flg_trial);
		Play.Run("click unbought");
		Assert.False(GameController.flg_trial);

		Play.Run("click rope", "wait 0.1");
		GameObject rope = Play.Find("RopeController(Clone)");
		Play.Run("click loadtextures", "wait 0.1");
		Assert.Contains("pictures loaded: 5", Play.Output.ToString());
		Assert.Same(rope, Play.Find("RopeController(Clone)"));
	}
}
