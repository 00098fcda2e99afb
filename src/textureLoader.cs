/*
 * Runs one slide of a chained slideshow that fades a picture in, pans or zooms it, fades it out
 * and hands over to nextPic. At Start a slide loads the picture at GameController.texCounter,
 * sizes itself and deactivates; startAnimation wakes it, and after changeTime seconds it starts
 * fading out. At zero alpha it preloads the following picture, deactivates and starts nextPic, so
 * slides share one advancing counter.
 */
using UnityEngine;
using System.Collections;

public class textureLoader : MonoBehaviour {

    private bool fade;
    private bool fadeIn = true;
    private bool defaultPic;
    private int anime = 5;
    /// <summary>
    /// While stop is true FixedUpdate does nothing; anime 5 matches no case, so nothing moves.
    /// </summary>
    private bool stop = true;

    private Texture2D mainTex;
    public textureLoader nextPic;
    private string prefScrollable = "scrollable";

	// Use this for initialization
	void Start () {
        mainTex = new Texture2D(2, 2);
        defaultPic = GameController.flg_defaultPic;
        initSlide();
        controller = GameObject.Find("SlideshowController(Clone)");
	}

    private float factor;
    private bool noAnimation;

	void FixedUpdate () {
        if (stop) {
            return;
        }

        if (fadeIn) { //fadein
            if (renderer.material.color.a >= 1) {
                fadeIn = false;
            }
            if (Time.deltaTime < 0.1f) {  //when fading totally opaque, it freezes quite sometime and can't stand deltatime of 1.xx
                renderer.material.SetColor("_Color", new Color(1, 1, 1, renderer.material.color.a + Time.deltaTime));
            }
        } else if (fade) {
            // Once transparent, the slide loads its next picture, resets to stopped and inactive,
            // and starts nextPic; return skips this step's animation.
            if (renderer.material.color.a <= 0f) { //fade is complete.
                makeTextureFromByte();
                resetPicture();
                percentDone = 0;
                nextPic.startAnimation();
                return;
            } else {	//alpha gradually falls
                // Alpha drops by deltaTime, so fading from 1 takes about a second, e.g. 50 steps
                // of 0.02 seconds.
                renderer.material.SetColor("_Color", new Color(1, 1, 1, renderer.material.color.a - Time.deltaTime));
            }
        }

        #region animation
        // speed is 1/changeTime, so percentDone reaches 1 after one slide period; with 5 seconds,
        // speed is 0.2.
        percentDone += Time.deltaTime * speed;
        switch (anime) {
            case 0:
                transform.Translate(new Vector3(-Time.deltaTime * speed, 0, 0));
                break;
            case 1:
                transform.Translate(new Vector3(Time.deltaTime * speed, 0, 0));
                break;
            case 2:
                if (percentDone >= 1) {
                    anime = 5;
                }
                // Zooms from base scale to 1.5 times; percentDone 0.5 gives 1.25. Setting anime to
                // 5 stops scaling after this step.
                factor = 1f + percentDone * .5f;
                transform.localScale = localScale * factor;
                break;
            case 3:
                if (percentDone >= 1) {
                    anime = 5;
                }
                // Zooms out to about 0.667 of the base; starting at 3 times size instead of 2, it
                // ends near 2 times.
                factor = 1f - percentDone * 0.333f;
                transform.localScale = localScale * factor;
                break;
        }
        #endregion
    }

    public void setSpeed(float slideShowTime, float width, float height) {
        noAnimation = PlayerPrefs.GetInt(prefScrollable, 1) == 0;

        // With the scrollable preference at 0, speed 0 and anime -1 keep percentDone at 0 and
        // match no case.
        if (noAnimation) {  //user turned off animation option
            speed = 0;
            anime = -1;
        } else {
            anime = Random.Range(0, 4);
            speed = 1f / slideShowTime;
        }

        if (width > height) {
            // Landscape pictures scale both axes; portrait ones fix y at 2 (3 for zoom-out) and
            // use width only for x.
            if (anime < 3) {    //left, right, scale
                transform.localScale = new Vector3(width * 2, height * 2, 1);
            } else {           //zoomout
                transform.localScale = new Vector3(width * 3, height * 3, 1);
            }
        } else {    //width < height
            float tempX = width * 2;    //origin scale
            if (anime < 3) {
                transform.localScale = new Vector3(tempX, 2, 1);
            } else {        //zoomout
                transform.localScale = new Vector3(tempX * 1.5f, 3, 1);
            }
        }
        localScale = transform.localScale;
    }

    GameObject controller;
    public void startAnimation() {
        if (controller == null) {
            controller = GameObject.Find("SlideshowController(Clone)");
        }
        // The controller gets the width-to-height ratio, and with scrolling on it is also sent
        // resetCameraPosition with 0.5.
        controller.SendMessage("updatePictureRatio", transform.localScale.x / transform.localScale.y);
        if (PlayerPrefs.GetInt(prefScrollable, 1) == 1) {
            controller.SendMessage("resetCameraPosition", 0.5F);
        }
        stop = false;
        StartCoroutine(fadeInSec(SlideShowController.changeTime));
    }

    /// <summary>
    /// After the wait, begins the fade-out and activates the next slide ahead of its handoff.
    /// </summary>
    IEnumerator fadeInSec(float time) {
        yield return new WaitForSeconds(time);
        Startfading();

        this.nextPic.gameObject.SetActive(true);
    }

    public void Startfading() {
        fade = true;
    }

    void initSlide() {
        makeTextureFromByte();
        resetPicture();
    }

    private float percentDone;
    private Vector3 localScale;
    private float speed = 10.0F;

    void resetPicture() {
        fade = false;
        fadeIn = true;
        stop = true;
        transform.position = Vector3.zero;

        // Reads the same texCounter entry makeTextureFromByte just loaded; the counter advances
        // only afterwards, keeping texture and scale matched.
        setSpeed(SlideShowController.changeTime, GameController.xScale[GameController.list_random[GameController.texCounter]], GameController.yScale[GameController.list_random[GameController.texCounter]]);

        // After the last entry the counter wraps to 0, reshuffling first when default pictures are
        // used.
        if (++GameController.texCounter >= GameController.list_random.Count) {
            if (GameController.flg_defaultPic) {
                GameController.list_random = GameController.getRandomPic(GameController.imageCount, GameController.imageCount);
            }
            GameController.texCounter = 0;
        }

        this.gameObject.SetActive(false);
    }

    bool makeTextureFromByte() {
        if (GameController.texCounter >= GameController.list_random.Count) {
            print("texcounter is out of bound");
            GameController.texCounter = 0;
        }

        if (defaultPic) { //default option
            renderer.material.mainTexture = GameController.texList[GameController.list_random[GameController.texCounter]];
        } else { //user selected pictures
            // User pictures are decoded from disk into the reused mainTex instead of a preloaded
            // texture.
            mainTex.LoadImage(GameController.GetBytesFromFile(GameController.address_img[GameController.list_random[GameController.texCounter]]));
            renderer.material.mainTexture = mainTex;
            // Assets no longer referenced are released two seconds later, by the controller, as
            // resetPicture deactivates this slide and would end its coroutine.
            GameObject.Find("SlideshowController(Clone)").GetComponent<SlideShowController>().StartCoroutine(unloadResourceInSet(2));
        }
        return true;
    }

	//pssive normal animation
	IEnumerator startAniInSec (float sec){
		yield return new WaitForSeconds (sec);
		this.nextPic.gameObject.SetActive(true);
		nextPic.startAnimation ();
	}

    IEnumerator unloadResourceInSet(int time) {
        yield return new WaitForSeconds(time);
        Resources.UnloadUnusedAssets();
    }
}
