/*
 * Runs a scene in which photos hang from ropes over a scrolling background. Start builds the
 * camera, background, lever, clear rope and a ring of ten drop sets, in an order that later steps
 * depend on. A drop can come from the lever, a screen ray, a message or the auto timer. Each drop
 * takes a free depth from untakenZ, places the next set at a random spot and scale with the next
 * texture from GameController.texList, and retires the set five slots away with PullUP.
 * FixedUpdate shifts background material offsets, either steadily in auto mode or by easing toward
 * a swipe target.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RopeController : MonoBehaviour {
	private GameObject bg;
	private List<Material> bg_material;
	private GameObject leveler,pullrope;
	private List<GameObject> list_dropSets, list_pic;
	private Camera camera;
	private List<AnimationClip> baseAnimation;
	/// <summary>
	/// Ring index of the drop set used by the next drop; it wraps from 9 to 0, and pullClearRope
	/// resets it to 0.
	/// </summary>
	private int nextDrop;
	private int currentScreenWidth;
	private int currentMode;
	/// <summary>
	/// Values compared with currentMode. setMode stores GameController.flg_swipMode directly, so 1
	/// means continuous scrolling and 0 means swipe-driven easing.
	/// </summary>
	public static int MODE_AUTO = 1, MODE_SWIPE = 0;
	/// <summary>
	/// Direction value that onOffsetChanged treats as a left swipe; any other value moves the
	/// background the other way.
	/// </summary>
	private int swipLeft = 0;
	/// <summary>
	/// In swipe mode currentPosition eases toward endPosition, and each swipe moves the target by
	/// range. skyOffset drifts the farthest layer of background 23.
	/// </summary>
	private float currentPosition =0f, range = 0.5f, endPosition = 0.125f,  skyOffset;
	public bool Mode_autoPicDrop;
	private bool pause = true;
	/// <summary>
	/// Number of the last background applied by changeBg; the value 23 selects the five-layer
	/// parallax path in FixedUpdate.
	/// </summary>
	private int lastbg;
	private float z = 5f;
	/// <summary>
	/// Depths not held by a visible drop set. A drop removes one, and a retired set gives its depth
	/// back.
	/// </summary>
	private List<float> untakenZ;
	/// <summary>
	/// Scroll accumulator in auto mode; in swipe mode it only gates easing, and each swipe resets
	/// it to 0.
	/// </summary>
	private float timecount;
	//auto mode
	public float changeTime = 10f;
	public float scrollSpeed = 10f;
	
	//reduce variable creation on runtime
	public float screenWidthFactor =6.125f ,screenHeightFactor =1f ;
	public float xvalue = 1f ,yvalue = 1f,factor =1f;

	/// <summary>
	/// Position in GameController.list_random of the next image that texLoadingLoop decodes.
	/// </summary>
	private int nextTex;
	/// <summary>
	/// Number of loads since the last Resources.UnloadUnusedAssets call.
	/// </summary>
	private int loadcounter =0;
	private GameObject currentSet;
	private GameObject particle;

	/// <summary>
	/// Particle objects for backgrounds 24 to 26; there are up to four slots, and resetBGParticle
	/// clears them.
	/// </summary>
	private GameObject[] bgparticle  = new GameObject[4];

	/// <summary>
	/// setupController must run before initDropSets, which needs baseAnimation, and before
	/// changeBg, which needs bg and camera. changeFrame needs the drop sets, so it comes after
	/// initDropSets. pause stays true until changeBg clears it, for most background numbers.
	/// </summary>
	void Start (){
		pause  =true;
		initZList();
		currentScreenWidth = Screen.width;
		setMode(GameController.flg_swipMode);
		setupController();
		// Particle types above 3 mean no weather effect.
		if (GameController.flg_particle <=3)addParticleEffect(GameController.flg_particle, GameController.flg_particleOption);
		ChangeConfiguration();
		// Example: flg_time 10 gives scrollSpeed 2.
		setSpeed(GameController.flg_time*0.2f);
		// flg_autorope 0 turns on timed drops.
		Mode_autoPicDrop = GameController.flg_autorope == 0;
		StartCoroutine(autoRopeLoop());
		// Streaming starts only when custom pictures are in use and there are more image addresses
		// than textures kept in memory.
		if (!GameController.flg_defaultPic && GameController.address_img.Count > GameController.CACHED_PICTURES) {
			StartCoroutine(texLoadingLoop(2));
		}
		setLeveler(GameController.flg_levler_visibility);
		initDropSets();
		changeBg(GameController.flg_bg);
		if (GameController.flg_frame !=0) {
			changeFrame(GameController.flg_frame.ToString());
		}
	}

	/// <summary>
	/// Every time seconds, decodes the next image in list_random order, appends it and removes the
	/// oldest entry, so texList keeps its length. The two scale lists get the same add and remove,
	/// so index i in all three lists refers to the same picture.
	/// </summary>
	IEnumerator texLoadingLoop(int time){
		while(true){
			yield return new WaitForSeconds(time);
			// The 2x2 size is only a starting size; LoadImage resizes the texture to the decoded
			// image.
			Texture2D  tex	 = new Texture2D(2,2);
			int nextRanmdom = GameController.list_random[nextTex];
			tex.LoadImage(GameController.GetBytesFromFile(GameController.address_img[nextRanmdom]));
			GameController.texList.Add(tex);
			GameController.texList.RemoveAt(0);
			GameController.xScaleTemp.Add(GameController.xScale[nextRanmdom]);
			GameController.xScaleTemp.RemoveAt(0);
			GameController.yScaleTemp.Add(GameController.yScale[nextRanmdom]);
			GameController.yScaleTemp.RemoveAt(0);
			// After the last entry of list_random, a fresh random order is drawn and reading
			// restarts at 0.
			if (++nextTex >= GameController.list_random.Count ) {
				GameController.list_random =GameController.getRandomPic(GameController.imageCount,GameController.imageCount);
				nextTex =0;
			}
			// Dropped textures are freed in batches, once every fourth load.
			if (++loadcounter>=4) {
				 Resources.UnloadUnusedAssets();
				loadcounter=0;
			}
		}
	}

	/// <summary>
	/// Creates ten copies of the drop-set prefab and gives each a random drop and loop clip pair.
	/// Each copy is hidden, and its photo object is recorded in list_pic at the same index.
	/// </summary>
	private void initDropSets(){
		list_dropSets = new List<GameObject> (6);
		list_dropSets.Add((GameObject)Instantiate(Resources.Load("rope_photo_basenew"),Vector3.zero,Quaternion.identity));
		list_dropSets.Add((GameObject)Instantiate(Resources.Load("rope_photo_basenew"),Vector3.zero,Quaternion.identity));
		list_dropSets.Add((GameObject)Instantiate(Resources.Load("rope_photo_basenew"),Vector3.zero,Quaternion.identity));
		list_dropSets.Add((GameObject)Instantiate(Resources.Load("rope_photo_basenew"),Vector3.zero,Quaternion.identity));
		list_dropSets.Add((GameObject)Instantiate(Resources.Load("rope_photo_basenew"),Vector3.zero,Quaternion.identity));
		list_dropSets.Add((GameObject)Instantiate(Resources.Load("rope_photo_basenew"),Vector3.zero,Quaternion.identity));
		list_dropSets.Add((GameObject)Instantiate(Resources.Load("rope_photo_basenew"),Vector3.zero,Quaternion.identity));
		list_dropSets.Add((GameObject)Instantiate(Resources.Load("rope_photo_basenew"),Vector3.zero,Quaternion.identity));
		list_dropSets.Add((GameObject)Instantiate(Resources.Load("rope_photo_basenew"),Vector3.zero,Quaternion.identity));
		list_dropSets.Add((GameObject)Instantiate(Resources.Load("rope_photo_basenew"),Vector3.zero,Quaternion.identity));

		list_pic = new List<GameObject> (10);
		for (int i=0;i<list_dropSets.Count;i++) {
			addClipRandom(list_dropSets[i].animation);
			list_dropSets[i].SetActive(false);
			// This child path follows the rope_photo_basenew prefab's hierarchy; changing the
			// prefab's nesting breaks list_pic.
			list_pic.Add(list_dropSets[i].transform.GetChild(0).GetChild(1).GetChild(1).GetChild(1).GetChild(1).GetChild(1).GetChild(1).GetChild(1).GetChild(0).GetChild(0).GetChild(0).gameObject);
		}
	}
	/// <summary>
	/// The width check comes before the pause test, so the lever and clear rope are repositioned
	/// even while paused.
	/// </summary>
	void FixedUpdate () {
		if (Screen.width != currentScreenWidth) ChangeConfiguration();
		if (pause) return;
		if (currentMode == MODE_AUTO) {
			// Background 23 has five layered materials. Scrolling each one at a smaller multiple
			// of timecount gives a parallax effect.
			if (lastbg == 23) {
				timecount+=Time.deltaTime*0.1f;
				setTextureUV(timecount , bg_material[0]);
				setTextureUV(timecount*0.8f, bg_material[1]);
				setTextureUV(timecount*0.6f, bg_material[2]);
				setTextureUV(timecount*0.1f, bg_material[3]);
				setTextureUV(timecount*0.05f, bg_material[4]);
			}
			else {
				// Example: scrollSpeed 2 with a 0.02 s fixed step adds 0.0004 per step.
				timecount+=Time.deltaTime*0.01f*scrollSpeed;
				setTextureUV(timecount , bg_material[0]);
			}
		}
		else {
			if (lastbg == 23) {
				// The farthest layer drifts on its own even without a swipe; the four nearer
				// layers follow the eased position.
				setTextureUV(skyOffset+= Time.deltaTime*0.01f, bg_material[4]);
				// Easing stops only while timecount is above 1, a value that can be left over from
				// auto mode; each swipe resets timecount to 0.
				if (timecount > 1f) return;
				// Moves 10% of the remaining distance each step. From 0 toward 0.5 it goes 0.05,
				// 0.095, 0.1355, approaching the target without ever exactly reaching it.
				currentPosition = Vector3.Lerp(new Vector3(currentPosition,0,0), new Vector3(endPosition,0,0),0.1f).x;
				setTextureUV(currentPosition,bg_material[0]);
				setTextureUV(currentPosition*0.5f,bg_material[1]);
				setTextureUV(currentPosition*0.2f,bg_material[2]);
				setTextureUV(currentPosition*0.02f,bg_material[3]);
			}
			else {
				if (timecount > 1f) return;
				currentPosition = Vector3.Lerp(new Vector3(currentPosition,0,0), new Vector3(endPosition,0,0),0.1f).x;
				setTextureUV(currentPosition,bg_material[0]);
			}
		}
	}
	
	/// <summary>
	/// All background scrolling goes through the _xoffset property, so each background material's
	/// shader needs that property for scrolling to show.
	/// </summary>
	private void setTextureUV(float x ,Material material){
		material.SetFloat("_xoffset", x);
	}

	/// <summary>
	/// Ignored in auto mode. The new target is measured from the current eased position, not the
	/// old target, so a swipe mid-ease moves one range from where the background is now.
	/// </summary>
	public void onOffsetChanged(int direction) {
		if (currentMode == MODE_AUTO) return;
		timecount =0;
		if (direction == swipLeft) {
			endPosition = currentPosition + range;
		} else {
			endPosition = currentPosition - range;
		}
	}

	public void setMode(int mode) {
		currentMode = mode;
	}

	/// <summary>
	/// Places the camera above and behind, turned to face back along z. Loads the default
	/// background and collects one material per child. Then loads the lever, the clear rope and six
	/// animation clips stored in drop and loop pairs, which addClipRandom indexes.
	/// </summary>
	private void setupController() {
		camera = Camera.mainCamera;
		camera.transform.position = new Vector3 (0, 10f,16f);
		camera.transform.rotation = Quaternion.Euler (new Vector3 (0,180,0));
		camera.clearFlags = CameraClearFlags.SolidColor;

		bg = (GameObject)Instantiate(Resources.Load("rope_bg0"));
		bg_material = new List<Material>(5);
		for (int i=0;i<bg.transform.GetChildCount(); i++) {
			bg_material.Add(bg.transform.GetChild(i).renderer.material);
		}
		leveler = (GameObject)Instantiate(Resources.Load("rope_leveler"),new Vector3(3.42f,6.3f,8f),Quaternion.Euler(90,0,0));
		pullrope = (GameObject)Instantiate( Resources.Load("rope_photo_clearRopeBase"));
		//load all animation
		baseAnimation = new List<AnimationClip>(6) ;
		baseAnimation.Add((AnimationClip)Instantiate(Resources.Load("rope_drop1")));
		baseAnimation.Add((AnimationClip)Instantiate(Resources.Load("rope_loop1")));
		baseAnimation.Add((AnimationClip)Instantiate(Resources.Load("rope_drop2")));
		baseAnimation.Add((AnimationClip)Instantiate(Resources.Load("rope_loop2")));
		baseAnimation.Add((AnimationClip)Instantiate(Resources.Load("rope_drop3")));
		baseAnimation.Add((AnimationClip)Instantiate(Resources.Load("rope_loop3")));
	}

	/// <summary>
	/// Re-enables drops after time seconds; pullClearRope starts it with 3.
	/// </summary>
	IEnumerator enableRopeDropInSec(int time){
		yield return new WaitForSeconds(time);
		disableRopeDrop = false;
	}

	bool disableRopeDrop;
	/// <summary>
	/// Message entry point; the string argument is unused.
	/// </summary>
	public void dropPicture(string s) {
		if (disableRopeDrop) return;
		InstantiatePicture();
	}

	public void pullLeveler(string s) {
		// Ignored while the lever is still moving, while drops are blocked after a clear, or when
		// there are no textures to show.
		if (leveler.animation.isPlaying || disableRopeDrop) return;
		if (GameController.texList.Count == 0) return;
		leveler.animation.Play();
		InstantiatePicture();
	}

	/// <summary>
	/// Every visible set gives its depth back to untakenZ and gets PullUP. Drops are then blocked
	/// for 3 seconds and the ring restarts at set 0, while the rope animation plays down and then
	/// up.
	/// </summary>
	public void pullClearRope(string s) {
		if (pullrope.animation.isPlaying) return;
		disableRopeDrop = true;
		foreach (GameObject item in list_dropSets) {
			if (item.activeSelf) {
				untakenZ.Add(item.transform.position.z);
				item.AddComponent<PullUP>();
			}
		}
		nextDrop =0;
		StartCoroutine(enableRopeDropInSec(3));
		pullrope.animation.Play("clearropedown");
		pullrope.animation.PlayQueued("clearropeup");
	}

	int texcount=0;
	private void InstantiatePicture() {
		int random = UnityEngine.Random.Range(0,untakenZ.Count);
		z = untakenZ[random];
		untakenZ.RemoveAt(random);
		// Example at 1024x768: the width factor is 0.917 and the height factor about 0.805.
		screenWidthFactor =0.001f*Screen.width - 0.1069f;
		screenHeightFactor = 378f*(float) Math.Pow(Screen.height,-0.926);
		// Range(6,10) with ints returns 6 to 9, so the scale is 0.6 to 0.9.
		float _scale = UnityEngine.Random.Range(6,10)*0.1f;
		// Smaller pictures get a wider horizontal spread and a higher centre. At scale 0.6 and
		// 1024x768, a is about 13.6 and b about 4.17, so x lies within about ±6.8 and y within
		// 8.175 ± 2.09.
		float a = (21.46f - 5.1f*_scale)*screenWidthFactor *screenHeightFactor;
		float b = 9.39f*_scale -1.464f;
		float x = UnityEngine.Random.value*a - a*0.5f ;
		float y = UnityEngine.Random.value*b - b*0.5f + (16.362f-13.645f*_scale);
		// Picks the set five positions away on the ring of ten and sends it up: nextDrop 7 gives
		// 2, and 3 gives 8. A set is therefore retired five drops after it fell, unless it was
		// cleared first.
		int previousSet = nextDrop + 5 >= list_dropSets.Count ? nextDrop -5 : nextDrop +5;
		if (list_dropSets[previousSet].activeSelf) {
				untakenZ.Add(list_dropSets[previousSet].transform.position.z);
				list_dropSets[previousSet].AddComponent<PullUP>();
		}
		currentSet = list_dropSets[nextDrop];
		currentSet.SetActive(true);
		currentSet.transform.position = new Vector3 (x,y,z);
		currentSet.transform.localScale =new Vector3(_scale,_scale,1);
		// texcount cycles through texList independently of nextDrop. xScaleTemp and yScaleTemp at
		// the same index give the picture's proportions.
		list_pic[nextDrop].renderer.material.mainTexture = GameController.texList[texcount];
		list_pic[nextDrop].transform.localScale = new Vector3 (GameController.xScaleTemp[texcount],GameController.yScaleTemp[texcount],1f);

		Animation animation = currentSet.animation;
		// The drop and loop clip names were added to each set by addClipRandom.
		animation.Play("drop");
		animation.PlayQueued("loop");
		if (++nextDrop >= list_dropSets.Count) nextDrop =0;
		if (++texcount >= GameController.texList.Count) texcount =0;
	}

	private void addClipRandom(Animation obj) {
		// Random.Range(1,4) gives 1 to 3, so rand is 2, 4 or 6 and selects the clip pair 0/1, 2/3
		// or 4/5.
		int rand = UnityEngine.Random.Range(1,4) *2;
		obj.AddClip(baseAnimation[rand-2],"drop");
		obj.AddClip(baseAnimation[rand-1],"loop");
	}

	/// <summary>
	/// changeTime is read again on each cycle, so a setTimer call takes effect after the current
	/// wait.
	/// </summary>
	IEnumerator autoRopeLoop() {
		while(true) {
			yield return new WaitForSeconds(changeTime);
			if (Mode_autoPicDrop && !disableRopeDrop) InstantiatePicture();
		}
	}

	/// <summary>
	/// Replaces any existing weather effect. Type 0 loads the rain prefab, 1 snow, 2 leaves and 3
	/// flowers; property 0, 1 or anything higher selects a low, middle or high emission range.
	/// </summary>
	public void addParticleEffect(int type,int property) {
		if (particle != null)Destroy(particle);
		if ( type	== 1) {
			particle = Instantiate(Resources.Load("rope_SnowParticle"),new Vector3(0f,13.08835f,12.48257f),Quaternion.identity) as GameObject; 
			ParticleEmitter emitter = particle.GetComponent<ParticleEmitter>();
			if (property == 0) {
				emitter.minEmission = 6;
				emitter.maxEmission = 10;
			}
			else if (property ==1) {
				emitter.minEmission= 9;
				emitter.maxEmission = 15;
			}
			else {
				emitter.minEmission = 12;
				emitter.maxEmission  = 20;
			}
		}
		else if (type == 0) {
			particle = Instantiate(Resources.Load("rope_RainParticle")) as GameObject; 
			ParticleEmitter emitter = particle.GetComponent<ParticleEmitter>();
			if (property == 0) {
				emitter.minEmission = 25;
				emitter.maxEmission = 25;
			}
			else if (property ==1) {
				emitter.minEmission= 50;
				emitter.maxEmission = 60;
			}
			else {
				emitter.minEmission = 100;
				emitter.maxEmission  = 120;
			}
		}
		else if (type ==2) {
			particle= Instantiate(Resources.Load("rope_LeaveParticle2"),new Vector3(0f,13.08835f,12.48257f),Quaternion.identity) as GameObject; 
			ParticleEmitter emitter = particle.GetComponent<ParticleEmitter>();
			if (property == 0) {
				emitter.minEmission = 8;
				emitter.maxEmission = 8;
			}
			else if (property ==1) {
				emitter.minEmission= 10;
				emitter.maxEmission = 10;
			}
			else {
				emitter.minEmission = 15;
				emitter.maxEmission  = 15;
			}
		}
		else if (type == 3) {
			particle = Instantiate(Resources.Load("rope_FlowerParticle"),new Vector3(0f,11.62889f,14.32823f),Quaternion.identity) as GameObject; 
			ParticleEmitter emitter = particle.GetComponent<ParticleEmitter>();
			if (property == 0) {
				emitter.minEmission = 8;
				emitter.maxEmission = 8;
			}
			else if (property ==1) {
				emitter.minEmission= 10;
				emitter.maxEmission = 10;
			}
			else {
				emitter.minEmission = 15;
				emitter.maxEmission  = 15;
			}
		}
	}

	/// <summary>
	/// Keeps the lever and clear rope placed relative to the screen size: their x positions scale
	/// with width and with a factor from height. Rotation reads currentScreenWidth, which
	/// ChangeConfiguration updates first. At width 1024 the lever's y rotation is about 338.4
	/// degrees.
	/// </summary>
	public void 	changeLevlerPosition() {
		if (leveler == null) return;
		if (!leveler.activeSelf) return;
		float _factor = 570.34f * (float) Math.Pow(Screen.height,-0.985);
		leveler.transform.position =new Vector3 ((0.00886f*Screen.width+ 0.036f)*_factor,6.3f,8f);
		leveler.transform.rotation= Quaternion.Euler(90,369.466f -0.0303f*currentScreenWidth,0);

		pullrope.transform.position =new Vector3 ((1.124f -0.01025f*Screen.width)*_factor,13.314f,7f);

	}
	/// <summary>
	/// Updating currentScreenWidth first keeps FixedUpdate's change check and the lever rotation in
	/// step with the screen.
	/// </summary>
	public void ChangeConfiguration(){
		currentScreenWidth = Screen.width;
		changeLevlerPosition();
	}

	private void resetBGParticle() {
		for (int i=0; i< bgparticle.Length; i ++) {
			if (bgparticle[i] !=null) {
				Destroy(bgparticle[i]);
				bgparticle[i] =null;
			}
		}
	}

	/// <summary>
	/// pause is set first so FixedUpdate does not write to bg_material while it is being rebuilt.
	/// </summary>
	public void changeBg (int number) {
		pause = true;
		resetBGParticle();
		bg_material.Clear();
		// Numbers above 26 put a user image from tiledBgAddress on the tiled plane, falling back
		// to background 18 when no address is set.
		if (number > 26) {
			if (GameController.tiledBgAddress.Equals(string.Empty)) {
				print("err... tiled address not set");
				changeBg(18);
			}
			else {
				// Unity names instances with a (Clone) suffix, so this test reuses an existing
				// tiled plane instead of recreating it.
				if (! (bg.name.Equals("rope_bgl(Clone)"))) {
					Destroy(bg);
					bg = (GameObject)Instantiate(Resources.Load("rope_bgl"));
				}
				Texture2D texTemp = new Texture2D(2,2);
				texTemp.LoadImage(GameController.GetBytesFromFile(GameController.tiledBgAddress));
				bg.renderer.material.mainTexture = texTemp;
				bg_material.Add(bg.renderer.material);
			}
		}
		else if (number ==26) {
			camera.backgroundColor=new Color(0.09765625f,0.3203125f,0.32421875f,1f);
			Destroy(bg);
			bg = new GameObject("empty");
			bgparticle[0] = (GameObject)Instantiate(Resources.Load("LightPillarsParticle_drop"),new Vector3(0f,-20.33f,0f),Quaternion.Euler(new Vector3(90,0,0)));
			bgparticle[1] = (GameObject)Instantiate(Resources.Load("LightOrbsParticle_rope"),new Vector3(0,17.6f,2.28f),Quaternion.Euler(new Vector3(270,0,0)));
			bgparticle[2] = (GameObject)Instantiate(Resources.Load("LightOrbsParticleback_rope"),new Vector3(0,20.71f,2f),Quaternion.identity);
			bgparticle[0].layer =0;
			Resources.UnloadUnusedAssets();
			return;
		}
		else if (number == 25) {
			camera.backgroundColor = new Color(0.10546875f, 0.20703125f,0.30078125f ,1 );
			Destroy(bg);
			bg = new GameObject("empty");
			bgparticle[0] = (GameObject)Instantiate(Resources.Load("LightPillarsParticle_drop"),new Vector3(0,10,0),Quaternion.Euler(new Vector3(90,0,0)));
			bgparticle[0].layer =0;
			Resources.UnloadUnusedAssets();

			return;
		}
		else if (number == 24) {
			camera.backgroundColor = Color.black;
			Destroy(bg);
			bg = new GameObject("empty");
			bgparticle[0] = (GameObject)Instantiate(Resources.Load("StarFieldCloud_inner"),new Vector3(0,10,0),Quaternion.identity);
			bgparticle[1] = (GameObject)Instantiate(Resources.Load("StarFieldCloud_outer"),new Vector3(0,10,0),Quaternion.identity);
			bgparticle[2] = (GameObject)Instantiate(Resources.Load("StarFieldParticle_inner"),new Vector3(0,10,0),Quaternion.identity);
			bgparticle[3] = (GameObject)Instantiate(Resources.Load("StarFieldParticle_outer"),new Vector3(0,10,0),Quaternion.identity);
			Resources.UnloadUnusedAssets();
			return;
		}
		else if (number ==23) {
			Destroy(bg);
			bg = (GameObject)Instantiate(Resources.Load("rope_bg" + number));
			for (int i=0; i< bg.transform.GetChildCount();i ++) bg_material.Add(bg.transform.GetChild(i).renderer.material);
		}
		else if (number> 20) {
			Destroy(bg);
			bg = (GameObject)Instantiate(Resources.Load("rope_bg" + number));
			bg_material.Add(bg.renderer.material);
		}
		else if (number > 19) {
			if (! (bg.name.Equals("rope_bgl(Clone)"))) {
				Destroy(bg);
				bg = (GameObject)Instantiate(Resources.Load("rope_bgl"));
			}
			bg.renderer.material.mainTexture = (Texture2D)Resources.Load("tiled_texture_set/bgtex"+ number);
			bg_material.Add(bg.renderer.material);
		}
		else if (number > 17) {
			Destroy(bg);
			bg = (GameObject)Instantiate(Resources.Load("rope_bg" + number));
			bg_material.Add(bg.renderer.material);
		}
		else if (number >5) {
			if (! (bg.name.Equals("rope_bgl(Clone)"))) {
				Destroy(bg);
				bg = (GameObject)Instantiate(Resources.Load("rope_bgl"));
			}
			bg.renderer.material.mainTexture = (Texture2D)Resources.Load("tiled_texture_set/bgtex"+ number);
			bg_material.Add(bg.renderer.material);
		}
		else {
			if (!(bg.name.Equals ("rope_bgs(Clone)"))) {
				Destroy(bg);
				bg = (GameObject)Instantiate(Resources.Load("rope_bgs"));
			}
			bg.renderer.material.mainTexture = (Texture2D)Resources.Load("tiled_texture_set/bgtex"+number);
			bg_material.Add(bg.renderer.material);
		}	
		Resources.UnloadUnusedAssets();
		lastbg = number;
		pause = false;
	}

	/// <summary>
	/// Maps time to seconds between auto drops: 0 gives 5 s and 100 gives 25 s.
	/// </summary>
	public void setTimer(int time) {
		changeTime = time * 0.01f *20f+5;
	}

	public void setSpeed(float speed) {
		scrollSpeed = speed;
	}


	/// <summary>
	/// Eleven depths from 7 to 9 in steps of 0.2, so that overlapping pictures do not share a z
	/// value.
	/// </summary>
	private void initZList() {
		untakenZ = new List<float>(11);
		untakenZ.Add(7);
		untakenZ.Add(7.2f);
		untakenZ.Add(7.4f);
		untakenZ.Add(7.6f);
		untakenZ.Add(7.8f);
		untakenZ.Add(8);
		untakenZ.Add(8.2f);
		untakenZ.Add(8.4f);
		untakenZ.Add(8.6f);
		untakenZ.Add(8.8f);
		untakenZ.Add(9);
	}
	//example 491,28
	public void shootRay(string pPosition){
		string[] tokens = pPosition.Split(new char[]{','});
		Vector2 vec = new Vector3(float.Parse(tokens[0]),Screen.height-float.Parse(tokens[1]),0);
		Ray ray = camera.ScreenPointToRay(vec);
		RaycastHit	 hit;
		if (Physics.Raycast(ray,out hit)){
			if (hit.collider.name.Equals("rope_leveler(Clone)")) {
				pullLeveler(string.Empty);
			}
			else {
				pullClearRope(string.Empty);
			}
		}
	}

	/// <summary>
	/// "0" enables timed drops; Convert.ToInt16 throws on text that is not a number.
	/// </summary>
	public void changeAutoDropMode(string param) {
		Mode_autoPicDrop = Convert.ToInt16(param) ==0;
	}

	public void setLeveler(bool visibility) {
		leveler.SetActive(visibility);
	}
	/// <summary>
	/// "0" shows the lever; any other value hides it.
	/// </summary>
	public void setLevelerVisibility(string param) {
		if (param.Equals("0")) {
			leveler.SetActive(true);
		}
		else {
			leveler.SetActive(false);
		}
	}

	/// <summary>
	/// Frames above 5 are rejected. One frame material and one photo material instance are shared
	/// by all ten sets through sharedMaterial, so later edits to them affect every set.
	/// </summary>
	public void changeFrame(string param) {
		int frame = Convert.ToInt16(param);
		if (frame >5) {
			print("frame out of bound");
			return;
		}
		Material frameMat = (Material)Instantiate(Resources.Load("material_rope_frame"+ frame));
		Material photoMat = null;
		switch (frame) {
		case 0: photoMat =(Material)Instantiate(Resources.Load("material_rope0")); break;
		case 1: photoMat =(Material)Instantiate(Resources.Load("material_rope2")); break;
		case 2: case 4: photoMat =(Material)Instantiate(Resources.Load("material_rope3")); break;
		case 3: photoMat =(Material)Instantiate(Resources.Load("material_rope2")); break;
		case 5: photoMat =(Material)Instantiate(Resources.Load("material_rope1")); break;
		}
		for (int i=0;i <list_dropSets.Count; i++) {
			list_pic[i].transform.GetChild(0).renderer.sharedMaterial = frameMat;
			list_dropSets[i].transform.GetChild(1).renderer.sharedMaterial = photoMat;
		}
	}

	/// <summary>
	/// The theme tears itself down: drop sets, weather particles, background, lever and clear rope
	/// are destroyed along with this object.
	/// </summary>
	public void terminatTheme() {
		// pause is set first so FixedUpdate stops touching background materials during teardown.
		pause = true;
		foreach (GameObject item in list_dropSets) {
			Destroy(item);
		}
		if (particle != null) Destroy(particle);
		resetBGParticle();
		Destroy(bg);
		Destroy(leveler);
		Destroy(pullrope);
		Destroy(gameObject);
	}
}
