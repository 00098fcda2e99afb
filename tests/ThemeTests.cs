/*
 * Tests for the wallpaper's picture loading, slideshow, collage, picture-drop and rope scenes,
 * driven through the Play harness. Each test calls Play.Start, then feeds Play.Run scripted steps
 * of three kinds: "click" on a button, "send" a named object a method with one argument, and
 * "wait" a number of seconds so timers and animations advance. The tests then check the scene
 * through Play.Find, Play.All, Play.Camera, the logged Play.Output and GameController's static
 * fields. Assertions come after the waits because the outcomes they check only hold once that time
 * has run.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ThemeTests {
	[Fact]
	public void AFolderGivesSixteenPicturesInRandomOrderAndTheRestStreamIn() {
		// The array pairs 10+i with 40-i for i from 1 to 20, so i=1 gives 11 and 39. The
		// assertions below expect picture p to be 10+p wide, and picture 0, land.jpg, to be 60
		// wide.
		Play.Start(Enumerable.Range(1, 20).SelectMany(i => new[] { 10 + i, 40 - i }).ToArray());
		Play.Run("send GameObject setCurrentTheme 1", "send GameObject loadTexture2DToList D:/WallpaperTester");
		Assert.NotNull(Play.Find("CollageController(Clone)"));
		Assert.False(GameController.flg_defaultPic);
		// The count of 21 is land.jpg plus the 20 pictures set up above.
		Assert.Equal(21, GameController.imageCount);
		Assert.Equal("land.jpg", System.IO.Path.GetFileName(GameController.address_img[0]));
		Assert.Equal(16, GameController.texList.Count);
		for (int i = 0; i < 16; i++) {
			int picture = GameController.list_random[i];
			Texture2D tex = GameController.texList[i];
			Assert.Equal(picture == 0 ? 60 : 10 + picture, tex.width);
			Assert.Equal(GameController.xScale[picture], GameController.xScaleTemp[i]);
			// The y scale is height over the longer side, so a texture 30 wide and 20 high gives
			// 20/30, about 0.667, compared to three decimals.
			Assert.Equal(tex.height / (float)System.Math.Max(tex.width, tex.height), GameController.yScaleTemp[i], 3);
		}
		// Sorted, the random list must equal 0 to 20, so it is a permutation holding every picture
		// exactly once.
		Assert.Equal(Enumerable.Range(0, 21), GameController.list_random.OrderBy(i => i));
		// Only 16 textures are loaded, so the entry at index 16 is the first picture still waiting
		// to stream in.
		int next = GameController.list_random[16];
		Play.Run("wait 6.1");
		Assert.Contains("next random is " + next, Play.Output.ToString());
		// After the wait, the streamed picture's x scale sits in the last of the 16 slots.
		Assert.Equal(GameController.xScale[next], GameController.xScaleTemp[15]);
	}

	[Fact]
	public void AnEmptyFolderGivesTheDefaultPictures() {
		Play.Start();
		Play.Run("click reload");
		Assert.True(GameController.flg_defaultPic);
		Assert.Equal(new[] { "default0", "default1", "default2" }, GameController.texList.Select(t => t.name));
		// Read together with the y scales below, default0 is wider than tall, default1 is taller
		// than wide and default2 is square.
		Assert.Equal(new[] { 1, 0.75f, 1 }, GameController.xScaleTemp);
		Assert.Equal(new[] { 0.75f, 1, 1 }, GameController.yScaleTemp);
		Assert.NotNull(Play.Find("SlideshowController(Clone)"));
	}

	[Fact]
	public void SlidesShowThePicturesInTurnScaledToTheirShapeAndTheCameraFollows() {
		Play.Start();
		Play.Run("click slideshow", "wait 1");
		GameObject plane = Play.Find("picturePlane(Clone)");
		Texture first = plane.renderer.material.mainTexture;
		Vector3 scale = plane.transform.localScale;
		Assert.Equal(first.width / (float)first.height, scale.x / scale.y, 2);
		Play.Run("wait 5");
		GameObject next = Play.Find("picturePlane(Clone)");
		Assert.NotSame(plane, next);
		Assert.False(plane.activeSelf);
		// Width*1000+height packs a texture's size into one number, so the two textures must
		// differ in size, for example 640 by 480 gives 640480.
		Assert.NotEqual(first.width * 1000 + first.height, next.renderer.material.mainTexture.width * 1000 + next.renderer.material.mainTexture.height);
		float ratio = next.transform.localScale.x / next.transform.localScale.y;
		// With 480/800 = 0.6, the first two terms give 5.7791 - 3.44694 = 2.33216. A square
		// picture (ratio 1) therefore expects x = 2.33216, and a ratio of 1.5 adds 2.820647 to
		// give about 5.1528.
		float bound = 5.7791f - 480 / 800f * 5.7449f + (ratio - 1) * 5.641294f;
		Play.Run("send SlideshowController(Clone) resetCameraPosition 1", "wait 1.5");
		Play.Near(new Vector3(bound, 0, 8), Play.Camera);
	}

	[Fact]
	public void WithScrollableOffTheSlidesStayStill() {
		Play.Start();
		Play.Run("click scrollable", "wait 1");
		GameObject plane = Play.Find("picturePlane(Clone)");
		Vector3 scale = plane.transform.localScale;
		Play.Run("wait 3");
		// With scrolling off, the plane must keep both its origin position and its scale through
		// three seconds of play.
		Assert.Equal(Vector3.zero, plane.transform.position);
		Assert.Equal(scale, plane.transform.localScale);
	}

	// The set whose Camera001 or Camera002 the main camera stands at; a move ends on x and y alone.
	static GameObject CurrentSet() {
		return Play.All("photoCollege_ver4_set").Find(set => At(set.transform.GetChild(2)) || At(set.transform.GetChild(0)));
	}

	/// <summary>
	/// A tolerance of 0.05 means a camera 0.04 off on x still counts as at the set, while one 0.06
	/// off does not.
	/// </summary>
	static bool At(Transform camera) {
		Vector3 d = camera.position - Play.Camera;
		return System.Math.Abs(d.x) < 0.05f && System.Math.Abs(d.y) < 0.05f;
	}

	[Fact]
	public void CollageShowsTheSetsInTurnWithThePicturesAndZoomsOnATap() {
		Play.Start();
		Play.Run("click collage", "wait 5");
		GameObject set = CurrentSet();
		List<GameObject> photos = Play.All("photo").FindAll(p => p.transform.parent == set.transform);
		Assert.Equal(4, photos.Count);
		foreach (GameObject photo in photos) Play.CarriesItsPicture(photo);

		// Tapping the middle of the screen zooms the camera to 13 units in front of the first
		// photo, within 0.3; a tap near the corner then leaves the same set current.
		Play.Run("send CollageController(Clone) shootRay 240,400", "wait 3");
		Play.Near(photos[0].transform.position + new Vector3(0, 0, 13), Play.Camera, 0.3f);
		Play.Run("send CollageController(Clone) shootRay 1,1", "wait 3");
		Assert.Same(set, CurrentSet());

		// An offset of 0 moves to another set and deactivates this set's photos. Eight offset
		// steps of 1 then bring the camera back to the first set, with its photos active and fully
		// opaque.
		Play.Run("send GameObject onOffsetChanged 0", "wait 7");
		Assert.NotSame(set, CurrentSet());
		Assert.All(photos, p => Assert.False(p.activeSelf));
		for (int i = 0; i < 8; i++) Play.Run("send GameObject onOffsetChanged 1");
		Play.Run("wait 3");
		Assert.Same(set, CurrentSet());
		Assert.All(photos, p => Assert.True(p.activeSelf && p.renderer.material.color.a == 1));
	}

	[Fact]
	public void InAutoModeTheEndOfASetsAnimationBringsTheNext() {
		Play.Start();
		Play.Run("send GameObject setSwipeMode 1", "send GameObject setTime 100", "send GameObject startCollage D:/WallpaperTester", "wait 3");
		GameObject set = CurrentSet();
		Assert.NotNull(set);
		Play.Run("wait 4");
		// The non-null check that follows ensures the camera has reached another set rather than
		// stopping between sets.
		Assert.NotSame(set, CurrentSet());
		Assert.NotNull(CurrentSet());
	}

	[Fact]
	public void CollageFramesAndBackgrounds() {
		Play.Start();
		Play.Run("click collage", "wait 1", "send CollageController(Clone) changeFrame 3", "send CollageController(Clone) changeFrame 6");
		Assert.All(Play.All("frame"), f => Assert.Equal("frame_3", f.renderer.sharedMaterial.mainTexture.name));
		// Because frames still show frame_3 after changeFrame 6, an out-of-range index only logs
		// and leaves the frame unchanged.
		Assert.Contains("frame out of bound", Play.Output.ToString());

		Play.Run("send GameObject setBG 24");
		Assert.Contains("err... tiled address not set", Play.Output.ToString());
		// Background 24 without a tiled address logs an error but still creates its object.
		Assert.NotNull(Play.Find("photoCollege_bgu18(Clone)"));
		Play.Run("send GameObject setTiledBgAddress D:/WallpaperTester/land.jpg", "send GameObject setBG 24");
		// The 60 matches the land.jpg width expected in the first test.
		Assert.Equal(60, Play.Find("photoCollege_bgl(Clone)").renderer.material.mainTexture.width);
		Play.Run("send GameObject setBG 23");
		Assert.NotNull(Play.Find("lightorb_collage(Clone)"));
		Play.Run("send GameObject setBG 7");
		Assert.Null(Play.Find("lightorb_collage(Clone)"));
		Assert.Equal("bgtex7", Play.Find("photoCollege_bgl(Clone)").renderer.material.mainTexture.name);
	}

	[Fact]
	public void PicturesDropInTurnFadeAfterTwentySecondsAndTheirSetsAreUsedAgain() {
		Play.Start();
		Play.Run("click droppic", "wait 3.5");
		List<GameObject> sets = Play.All("drop_set");
		Assert.Equal(2, sets.Count);
		foreach (GameObject set in sets) Play.CarriesItsPicture(set.transform.GetChild(0).gameObject);
		Play.Run("wait 16");
		// A set is still showing at 19.5 seconds and gone at 21.5, and its picture's alpha is
		// already back to 1, so the set can be shown again; after 24 more seconds it is active
		// again.
		Assert.True(sets[0].activeSelf);
		Play.Run("wait 2");
		Assert.False(sets[0].activeSelf);
		Assert.Equal(1, sets[0].transform.GetChild(0).renderer.material.color.a);
		Play.Run("wait 24");
		Assert.True(sets[0].activeSelf);

		Play.Run("click flickup", "wait 0.1");
		GameObject flick = Play.All("album_flick_bottom").Single();
		Assert.True(flick.animation.isPlaying);
		Play.CarriesItsPicture(flick.transform.GetChild(0).gameObject);

		Play.Run("send GameObject onOffsetChanged 0", "wait 3");
		// An offset of 0 puts the camera at x 14, and resetCamera -1 then brings it to x 7, each
		// checked to one decimal.
		Assert.Equal(14, Play.Camera.x, 1);
		Play.Run("send PicDropController(Clone) resetCamera -1", "wait 3");
		Assert.Equal(7, Play.Camera.x, 1);
	}

	[Fact]
	public void InAutoModeTheDropCameraSweeps389UnitsAndBack() {
		Play.Start();
		Play.Run("send GameObject setSwipeMode 1", "send GameObject startPicDrop D:/WallpaperTester", "wait 138");
		// Reaching 389 in 276 seconds is about 1.41 units a second, so at 138 seconds the camera
		// should be near 194.5, inside 193 to 196. It returns to 0 after another 276 seconds.
		Assert.InRange(Play.Camera.x, 193, 196);
		Play.Run("wait 138");
		Assert.Equal(389, Play.Camera.x, 0);
		Play.Run("wait 276");
		Assert.Equal(0, Play.Camera.x, 0);
	}

	[Fact]
	public void TheLeverDropsASetAndATapElsewherePullsTheSetsUp() {
		Play.Start();
		// The tap at 60,640 works the lever and drops one set, whose photo hangs from bone10.
		Play.Run("click rope", "wait 1", "send RopeController(Clone) shootRay 60,640", "wait 0.1");
		GameObject set = Play.All("rope_photo_basenew").Single();
		GameObject photo = Play.All("photo").Single(p => p.transform.parent.name == "bone10");
		Play.CarriesItsPicture(photo);
		Play.Run("wait 2");
		Assert.Contains("ropeset onend animation", Play.Output.ToString());

		float y = set.transform.position.y;
		Play.Run("send RopeController(Clone) shootRay 240,300", "wait 1");
		Assert.True(set.transform.position.y > y + 5);
		y = set.transform.position.y;
		Play.Run("send RopeController(Clone) shootRay 60,640", "wait 0.1");
		// Tapping the lever while the sets rise must not start its animation, and the set keeps
		// rising until it is deactivated.
		Assert.False(Play.Find("rope_leveler(Clone)").animation.isPlaying);
		Assert.True(set.transform.position.y > y);
		Play.Run("wait 1.5");
		Assert.False(set.activeSelf);
		// A drop requested straight after the pull-up yields no set, while one requested a second
		// later yields exactly one.
		Play.Run("send RopeController(Clone) dropPicture", "wait 0.1");
		Assert.Empty(Play.All("rope_photo_basenew"));
		Play.Run("wait 1", "send RopeController(Clone) dropPicture", "wait 0.1");
		Assert.Single(Play.All("rope_photo_basenew"));
	}

	[Fact]
	public void RopeFramesLeverAndAutoDrops() {
		Play.Start();
		Play.Run("click rope", "wait 1", "send RopeController(Clone) changeFrame 2", "send RopeController(Clone) setLevelerVisibility 1");
		Assert.Null(Play.Find("rope_leveler(Clone)"));
		// With the time set to 0, nothing has dropped at 8.5 seconds and one set has dropped by
		// 9.5 seconds. A second set follows within five more seconds.
		Play.Run("send GameObject setTime 0", "wait 8.5");
		Assert.Empty(Play.All("rope_photo_basenew"));
		Play.Run("wait 1");
		GameObject set = Play.All("rope_photo_basenew").Single();
		Assert.Equal("material_rope3", set.transform.GetChild(1).renderer.sharedMaterial.name);
		Assert.Equal("material_rope_frame2", Play.All("frame").Single().renderer.sharedMaterial.name);
		Play.Run("wait 5");
		Assert.Equal(2, Play.All("rope_photo_basenew").Count);
		// Once the auto drop mode is changed, ten seconds pass with no further set dropped.
		Play.Run("send RopeController(Clone) changeAutoDropMode 1", "wait 10");
		Assert.Equal(2, Play.All("rope_photo_basenew").Count);
	}
}
