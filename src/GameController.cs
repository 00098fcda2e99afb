/*
 * Turns string messages into settings and theme switches. Each setter parses its string into a
 * static flag. Some setters also pass the value through sendToTheme, which reaches the running
 * theme only if one exists. The start methods choose a theme number, and loadTexture2DToList
 * rebuilds the static picture lists before it terminates the old theme and instantiates the new
 * prefab from Resources, so the new theme finds its pictures ready. currentTheme is the theme
 * asked for; runningTheme is the one actually instantiated.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Takes the phone's string messages: keeps the settings that the themes read, loads the pictures
/// and runs one of the four themes at a time.
/// </summary>
public class GameController : MonoBehaviour {
	/// <summary>
	/// For the default pictures this holds every texture; for a folder it holds at most
	/// CACHED_PICTURES textures, where entry k is picture list_random[k].
	/// </summary>
	public static List<Texture2D> texList = new List<Texture2D>();
	// One a picture, by its index in address_img (or in texList for the default pictures).
	public static List<float> xScale = new List<float>(), yScale = new List<float>();
	// One a texList entry, in its order.
	public static List<float> xScaleTemp = new List<float>(), yScaleTemp = new List<float>();
	public static List<int> list_random = new List<int>();
	public static List<string> address_img = new List<string>();
	public static int imageCount, texCounter;
	public static bool flg_defaultPic;
	public static int flg_bg, flg_swipMode, flg_frame, flg_time;
	// 0 rain, 1 snow, 2 leaf, 3 flower; 4: none.
	public static int flg_particle = 4, flg_particleOption;
	public static int flg_autorope;
	public static bool flg_levler_visibility = true;
	public static string tiledBgAddress = string.Empty;
	public static bool flg_trial;

	public const int CACHED_PICTURES = 16;
	/// <summary>
	/// Prefab names indexed by the theme numbers 0 to 3 that startSlideShow to startRope pass.
	/// </summary>
	private static readonly string[] THEMES = { "SlideshowController", "CollageController", "PicDropController", "RopeController" };

	private int currentTheme, runningTheme;
	private GameObject theme, loadingScreen;
	private string folder = string.Empty;

	// count distinct indices below total, in random order
	public static List<int> getRandomPic(int count, int total) {
		// A partial Fisher-Yates shuffle: step i swaps slot i with a random slot from i up to
		// total - 1. Example: count 2, total 4, with draws 2 then 3, turns 0,1,2,3 into 2,1,0,3
		// and then 2,3,0,1, so it returns 2,3.
		List<int> list = new List<int>(total);
		for (int i = 0; i < total; i++) list.Add(i);
		for (int i = 0; i < count; i++) {
			int j = UnityEngine.Random.Range(i, total);
			int t = list[i];
			list[i] = list[j];
			list[j] = t;
		}
		return list.GetRange(0, count);
	}

	public static byte[] GetBytesFromFile(string fullFilePath) {
		return ImageLoader.GetBytesFromFile(fullFilePath);
	}

	/// <summary>
	/// These setters use int.Parse, which throws on text that is not a whole number and leaves the
	/// old value in place.
	/// </summary>
	void setQuality(string q) { QualitySettings.SetQualityLevel(int.Parse(q)); }
	void setBGFlag(string n) { flg_bg = int.Parse(n); }
	void setSwipeMode(string m) { flg_swipMode = int.Parse(m); }
	void setFrame(string f) { flg_frame = int.Parse(f); }
	void setCurrentTheme(string n) { currentTheme = int.Parse(n); }
	/// <summary>
	/// Only the exact string "1" gives true.
	/// </summary>
	void setTrial(string bought) { flg_trial = bought.Equals("1"); }
	void setTiledBgAddress(string path) { tiledBgAddress = path; }

	void setTime(string t) {
		flg_time = int.Parse(t);
		sendToTheme("setTimer", flg_time);
	}

	/// <summary>
	/// Expects "type;option": "1;3" gives snow with option 3. Without a ';', values[1] throws after
	/// flg_particle has already changed. Unlike addEffect, this does not reach a running theme.
	/// </summary>
	void setParticleFlag(string typeAndOption) {
		string[] values = typeAndOption.Split(';');
		flg_particle = int.Parse(values[0]);
		flg_particleOption = int.Parse(values[1]);
	}

	void setOrientation(string orientation) {
		// Any text other than exactly "portrait" gives landscape.
		Screen.orientation = orientation.Equals("portrait") ? ScreenOrientation.Portrait : ScreenOrientation.LandscapeLeft;
	}

	void startSlideShow(string path) { startTheme(0, path); }
	void startCollage(string path) { startTheme(1, path); }
	void startPicDrop(string path) { startTheme(2, path); }
	void startRope(string path) { startTheme(3, path); }

	void startTheme(int n, string path) {
		currentTheme = n;
		loadTexture2DToList(path);
	}

	void loadTexture2DToList(string path) {
		// Pictures load first and synchronously, so the new theme starts with the lists filled.
		// The old theme's terminatTheme message requires a receiver.
		loadPictures(path);
		if (theme != null) theme.SendMessage("terminatTheme");
		if (loadingScreen != null) Destroy(loadingScreen);
		runningTheme = currentTheme;
		theme = (GameObject)Instantiate(Resources.Load(THEMES[currentTheme]));
	}

	void testLoadPics() {
		loadPictures(folder);
		print("pictures loaded: " + imageCount);
	}

	void showLoadingScreen() {
		if (loadingScreen == null) loadingScreen = (GameObject)Instantiate(Resources.Load("LoadingScreen"));
	}

	void changeSpeed(string v) {
		// One string serves both calls: "3" sends 3.0 and 3. With "1.5", setSpeed is sent but
		// int.Parse then throws, so setPicDropDelay never goes out.
		sendToTheme("setSpeed", float.Parse(v));
		sendToTheme("setPicDropDelay", int.Parse(v));
	}

	void setBG(string n) {
		// "bg2" and "2" both give 2.
		flg_bg = int.Parse(n.Replace("bg", string.Empty));
		sendToTheme("changeBg", flg_bg);
	}

	void changeDisplayMode(string m) {
		flg_swipMode = int.Parse(m);
		sendToTheme("setMode", flg_swipMode);
	}

	void onOffsetChanged(string d) { sendToTheme("onOffsetChanged", int.Parse(d)); }

	void addRainEffect(string option) { addEffect(0, option); }
	void addSnowEffect(string option) { addEffect(1, option); }
	void addLeafEffect(string option) { addEffect(2, option); }
	void addFlowerEffect(string option) { addEffect(3, option); }

	void addEffect(int type, string option) {
		// Stored before the theme check, so the choice is kept even with no theme running.
		flg_particle = type;
		flg_particleOption = int.Parse(option);
		if (theme == null) return;
		// The controller type is chosen by runningTheme. If that component is absent, GetComponent
		// gives null and the call throws.
		switch (runningTheme) {
		case 0: theme.GetComponent<SlideShowController>().addParticleEffect(type, flg_particleOption); break;
		case 1: theme.GetComponent<CollageController>().addParticleEffect(type, flg_particleOption); break;
		case 2: theme.GetComponent<DropPicController>().addParticleEffect(type, flg_particleOption); break;
		case 3: theme.GetComponent<RopeController>().addParticleEffect(type, flg_particleOption); break;
		}
	}

	void sendToTheme(string method, object value) {
		// DontRequireReceiver lets a theme ignore settings it has no method for.
		if (theme != null) theme.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// An empty folder means the default pictures, all in texList by index. Else each .jpg and .png
	/// file is read once for its size, and texList keeps the first 16 in list_random order.
	/// </summary>
	void loadPictures(string path) {
		folder = path;
		flg_defaultPic = path.Equals(string.Empty);
		// These are new lists, not cleared ones, so any holder of the old lists keeps the old
		// contents.
		texList = new List<Texture2D>();
		xScale = new List<float>();
		yScale = new List<float>();
		address_img = new List<string>();
		if (flg_defaultPic) {
			foreach (UnityEngine.Object o in Resources.LoadAll("DefaultPictures", typeof(Texture2D))) {
				texList.Add((Texture2D)o);
				addScale(texList[texList.Count - 1]);
			}
			imageCount = texList.Count;
		} else {
			foreach (string file in Directory.GetFiles(path)) {
				// The check ignores case: ".JPG" is taken, ".jpeg" is not.
				string ext = Path.GetExtension(file).ToLowerInvariant();
				if (ext == ".jpg" || ext == ".png") address_img.Add(file);
			}
			// Ordinal sorting fixes each path's index regardless of the order in which the file
			// system lists the files.
			address_img.Sort(StringComparer.Ordinal);
			imageCount = address_img.Count;
		}
		list_random = getRandomPic(imageCount, imageCount);
		texCounter = 0;
		if (!flg_defaultPic) {
			// Example: 20 pictures give 16 slots; 5 pictures give 5.
			Texture2D[] cached = new Texture2D[Math.Min(CACHED_PICTURES, imageCount)];
			// Every file is decoded, kept or not, so that xScale[i] holds the scale of
			// address_img[i].
			for (int i = 0; i < imageCount; i++) {
				Texture2D tex = new Texture2D(2, 2);
				tex.LoadImage(GetBytesFromFile(address_img[i]));
				addScale(tex);
				// at is the picture's place in the shuffled order, and only the first
				// cached.Length places are kept. Example: if list_random starts 7, 2, picture 7
				// fills cached[0].
				int at = list_random.IndexOf(i);
				if (at < cached.Length) cached[at] = tex;
			}
			texList.AddRange(cached);
		}
		xScaleTemp = new List<float>();
		yScaleTemp = new List<float>();
		for (int i = 0; i < texList.Count; i++) {
			// Lines up with texList: for a folder, entry k takes picture list_random[k]'s scale,
			// so list_random 7, 2 gives xScaleTemp[0] = xScale[7].
			int picture = flg_defaultPic ? i : list_random[i];
			xScaleTemp.Add(xScale[picture]);
			yScaleTemp.Add(yScale[picture]);
		}
	}

	// The longer side 1, the shorter its ratio to the longer.
	static void addScale(Texture2D tex) {
		// Example: 800 x 600 gives longer = 800, so xScale = 1 and yScale = 0.75. Because longer
		// is a float, the division is not integer division.
		float longer = Math.Max(tex.width, tex.height);
		xScale.Add(tex.width / longer);
		yScale.Add(tex.height / longer);
	}
}
