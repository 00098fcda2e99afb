/*
 * Serves as an on-screen test panel for a wallpaper scene: every OnGUI pass draws IMGUI buttons,
 * and each click sends string commands through SendMessage. Most commands go to the object named
 * "GameObject" that Start looks up. A few go to spawned "(Clone)" controllers, which are looked up
 * by name when the button is pressed. Several counters step through themes, speeds, backgrounds,
 * display modes and frames. Each counter sends its current value and then advances, wrapping back
 * to its start value.
 */
using UnityEngine;

using System;

public class AndroidSim : MonoBehaviour {
    /// <summary>
    /// filePath is the folder argument for the load and mode-start messages. defaultPath stays
    /// empty and is what the reload, scrollable and unscrollable buttons send.
    /// </summary>
    private string filePath = "D:/WallpaperTester";
    private string defaultPath = string.Empty;


    /// <summary>
    /// Theme index shared by both reload buttons, so the two buttons advance one sequence: 0, 1, 2,
    /// 3, then back to 0.
    /// </summary>
    private int tcount = 0;
    private GameObject controller;
    private GameObject slideshowController;

    private int bg = 20;
    private int speed = 3;

    /// <summary>
    /// Camera offset for the slideshow, moved in 0.25 steps and held within 0 to 1 by the swipe
    /// buttons.
    /// </summary>
    private float cOffset;
    private int mode = 0;

    /// <summary>
    /// Shared by the collage and rope frame buttons, so pressing one also advances the index the
    /// other sends next.
    /// </summary>
    private int nextFrame;

    // Use this for initialization
    void Start() {
        // If no object has this name, controller stays null and every button that uses it will
        // fail when clicked.
        controller = GameObject.Find("GameObject");
    }

    void OnGUI() {
        // SendMessage calls the receiver synchronously, so the settings messages reach the
        // controller before loadTexture2DToList and setFrame.
        if (GUI.Button(new Rect(10, 0, 100, 20), "reload_filepath")) {
            controller.SendMessage("setQuality", "0");
            controller.SendMessage("setBGFlag", "1");
            controller.SendMessage("setSwipeMode", "0");
            controller.SendMessage("setCurrentTheme", tcount.ToString());
            controller.SendMessage("loadTexture2DToList", filePath);
            controller.SendMessage("setFrame", "0");
            tcount++;
            // The sent value is taken before the increment. After sending 3, tcount becomes 4,
            // which wraps to 0.
            if (tcount > 3)
                tcount = 0;
        }

        if (GUI.Button(new Rect(10, 20, 100, 20), "reload")) {
            controller.SendMessage("setTime", "50");
            controller.SendMessage("setSwipeMode", "0");
            controller.SendMessage("setParticleFlag", "0;1");
            controller.SendMessage("setBGFlag", "25");
            controller.SendMessage("setCurrentTheme", tcount.ToString());
            controller.SendMessage("loadTexture2DToList", defaultPath);
            controller.SendMessage("setFrame", "1");
            tcount++;
            if (tcount > 3)
                tcount = 0;
        }

        // The mode-start messages all receive the same folder path, filePath.
        if (GUI.Button(new Rect(10, 40, 100, 20), "slideshow")) {
            controller.SendMessage("startSlideShow", filePath);
        }

        if (GUI.Button(new Rect(10, 60, 200, 20), "collage")) {
            controller.SendMessage("startCollage", filePath);
            controller.SendMessage("setSwipeMode", "0");
        }

        if (GUI.Button(new Rect(10, 80, 250, 20), "droppic")) {
            controller.SendMessage("startPicDrop", filePath);
            controller.SendMessage("setSwipeMode", "0");
        }

        if (GUI.Button(new Rect(10, 100, 300, 20), "rope")) {
            controller.SendMessage("startRope", filePath);
            controller.SendMessage("setSwipeMode", "0");
        }

        if (GUI.Button(new Rect(10, 120, 300, 20), "lan")) {
            controller.SendMessage("setOrientation", "lanscape");
        }

        if (GUI.Button(new Rect(10, 140, 300, 20), "por")) {
            controller.SendMessage("setOrientation", "portrait");
        }
        
        if (GUI.Button(new Rect(10, 160, 100, 20), "buy")) {
            controller.SendMessage("setTrial", "1");
        }
        if (GUI.Button(new Rect(10, 180, 100, 20), "flickup")) {
            // Unity names instantiated copies with a "(Clone)" suffix. The flick argument is
            // "x,y": x is a random pixel column divided by the screen width, a fraction from 0 up
            // to but not including 1. Integer Random.Range excludes its maximum, so y falls
            // between -20 and -2.
            GameObject picDropController = GameObject.Find("PicDropController(Clone)");
			if (picDropController != null)
				picDropController.SendMessage("flick", ( ((float)UnityEngine.Random.Range(0, Screen.width) / Screen.width).ToString() + "," + UnityEngine.Random.Range(-20, -1).ToString()));
        }

		// Same format as flickup, but y falls between 225 and 314.
		if (GUI.Button(new Rect(200, 180, 100, 20), "flickdown")) {
			GameObject picDropController = GameObject.Find("PicDropController(Clone)");
			if (picDropController != null)
				picDropController.SendMessage("flick", ( ((float)UnityEngine.Random.Range(0, Screen.width) / Screen.width).ToString() + "," + UnityEngine.Random.Range(225,315).ToString()));
		}
		
        if (GUI.Button(new Rect(150, 160, 100, 20), "unbought")) {
            controller.SendMessage("setTrial", "0");
        }

        if (GUI.Button(new Rect(250, 20, 100, 20), "change speed")) {
            print(speed);
            controller.SendMessage("changeSpeed", speed.ToString());
            // Sends 3, 6, 9, 12, 15, 18. After 18, speed becomes 21, which is over 20 and resets
            // to 3.
            speed += 3;
            if (speed > 20)
                speed = 3;
        }

        if (GUI.Button(new Rect(250, 40, 100, 20), "change bg")) {
            print(bg);
            controller.SendMessage("setBG", bg.ToString());
            // Sends 20 through 28; the increment after 28 reaches 29 and wraps to 20.
            bg++;
            if (bg >= 29)
                bg = 20;
        }

        if (GUI.Button(new Rect(250, 60, 100, 20), "display mode")) {
            controller.SendMessage("changeDisplayMode", mode.ToString());
            // Cycles 0, 1, 2.
            mode++;
            if (mode >= 3)
                mode = 0;
        }


        if (GUI.Button(new Rect(350, 60, 100, 20), "swipe left")) {
            // The clone is looked up only until it is found; after that the cached reference is
            // reused.
            if (slideshowController == null)
                slideshowController = GameObject.Find("SlideshowController(Clone)");
            if (cOffset < 1 && slideshowController != null) {
                // The offset is incremented before it is sent, so the first press sends 0.25.
                // Since 0.75 passes the < 1 check, the highest value sent is 1.0.
                slideshowController.SendMessage("resetCameraPosition", cOffset += 0.25f);

            }
        }

        if (GUI.Button(new Rect(450, 60, 100, 20), "swipe right")) {
            if (slideshowController == null)
                slideshowController = GameObject.Find("SlideshowController(Clone)");
            if (cOffset > 0 && slideshowController != null) {
                // Mirrors swipe left: the offset is decremented first and stops at 0.
                slideshowController.SendMessage("resetCameraPosition", cOffset -= 0.25f);
            }
        }

        // These send fixed names through the same setBG message that "change bg" uses for numbers.
        if (GUI.Button(new Rect(250, 80, 100, 20), "bg1")) {
            controller.SendMessage("setBG", "bg1");
        }

        if (GUI.Button(new Rect(250, 100, 100, 20), "bg2")) {
            controller.SendMessage("setBG", "bg2");
        }

        if (GUI.Button(new Rect(250, 120, 100, 20), "bg3")) {
            controller.SendMessage("setBG", "bg3");
        }

        if (GUI.Button(new Rect(200, 420, 100, 20), "snow")) {
            controller.SendMessage("addSnowEffect", "0");
        }

        if (GUI.Button(new Rect(200, 440, 100, 20), "rain")) {
            controller.SendMessage("addRainEffect", "0");
        }

        if (GUI.Button(new Rect(200, 460, 100, 20), "leaf")) {
            controller.SendMessage("addLeafEffect", "0");
        }

        if (GUI.Button(new Rect(200, 480, 100, 20), "light")) {
            controller.SendMessage("addFlowerEffect", "0");
        }

        if (GUI.Button(new Rect(200, 500, 100, 20), "change collage frame")) {
            GameObject collageController = GameObject.Find("CollageController(Clone)");
            if (collageController != null)
                collageController.SendMessage("changeFrame", string.Empty + nextFrame.ToString());

            // The index advances even when no collage controller exists.
            nextFrame++;
            if (nextFrame >= 6)
                nextFrame = 0;
        }

        if (GUI.Button(new Rect(200, 520, 100, 20), "change rope frame")) {
            GameObject ropeController = GameObject.Find("RopeController(Clone)");
            if (ropeController == null)
                return;

            ropeController.SendMessage("changeFrame", string.Empty + nextFrame.ToString());

            nextFrame++;
            if (nextFrame >= 6)
                nextFrame = 0;
        }

        if (GUI.Button(new Rect(200, 540, 100, 20), "loadtextures")) {
            controller.SendMessage("testLoadPics", string.Empty);
        }

        if (GUI.Button(new Rect(200, 560, 100, 20), "showLoadingScreen")) {
            controller.SendMessage("showLoadingScreen", string.Empty);
        }

        if (GUI.Button(new Rect(200, 590, 100, 20), "scrollable")) {
            // scrollable stores 0 and unscrollable stores 1. Both then reload theme 0 from
            // defaultPath.
            PlayerPrefs.SetInt("scrollable", 0);
            PlayerPrefs.Save();
            controller.SendMessage("setCurrentTheme", 0.ToString());
            controller.SendMessage("loadTexture2DToList", defaultPath);
        }

        if (GUI.Button(new Rect(0, 590, 100, 20), "unscrollable")) {
            PlayerPrefs.SetInt("scrollable", 1);
            PlayerPrefs.Save();
            controller.SendMessage("setCurrentTheme", 0.ToString());
            controller.SendMessage("loadTexture2DToList", defaultPath);

            if (slideshowController == null)
                slideshowController = GameObject.Find("SlideshowController(Clone)");
            // Sends the midpoint of the 0 to 1 offset range, but cOffset itself is left unchanged.
            slideshowController.SendMessage("resetCameraPosition", 0.5f);
        }

    }
}
