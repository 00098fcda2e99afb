using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/**
 * This class controls camera movement, 
 * collage set creation, background and frame changes.
 * */
public class CollageController : MonoBehaviour
{
	/**
	 * This struct holds a set camera and its target.
	 * */
	private struct camAndTarget{
		public GameObject setCamera;
		public Transform setTarget;
	}
	
	// List of the frame material in the set
	private List<Material> list_frameMaterial;
	
	// Index of the next texture to apply to a photo
	private int texCount;
	
	// For termination purpose
	private List<GameObject> list_collageSets;
	
	// The pictures in the collage set
	private List<List<GameObject>> list_photos;
	
	// The target list for swip mode
	private List<camAndTarget> list_camTarget0;
	
	// The target list for swip and random mode
	private List<camAndTarget> list_camTarget1;
	
	// The collage object
	private GameObject collage;
	
	// Main camera
	private Camera mainCamera;
	
	// Animation of the present collage object
	private Animation ani;
	
	// Present camera target
	private Transform target;
	
	// The default position of the initial camera target
	private Vector3 defaultTargetPosition;
	
	// Present set camera object
	private GameObject cam;
	
	// The std.-boundary of the object creation
	private int range = 50;
	private int setCount;
	
	// The camera's first move to the new scene
	private bool movingFromSet = true;
	
	// Bool var for the current mode = swip
	private bool swipMode = true;
	
	// The camera animation speed
	public float  cameraSpeed = 0.1F;
	
	// For identifying user input
	private bool idle = true;
	
	// Target temp for animation smoothing
	private Vector3 targetVector = Vector3.zero;
	//Destination camera for animation
	private Vector3 cameraDestination = Vector3.zero;
	
	// Destination target for animation
	public Vector3 targetDestination = Vector3.zero;	
	
	// Temp for target
	private Transform ct;
	
	// Temp for target
	private Transform current;
	
	// The counter to destory the first collage set
	private List<int> list_fadeCounter;
	
	// The speed of the camera during swip animation
	public float speed = 1;
	private List<RandomMovement> list_move;
	
	/**
	 * Layout option. 
	 * 0-> swip, 
	 * 1-> auto, 
	 * 2-> swip and auto
	 * */
	public static int modeSwip;
	public static int modeAuto = 1;
	public static int modeSandA = 2;
	
	// Curent layout
	private int currentMode;
	
	// Weather particle 
	private GameObject particle;
	
	// Weather particle camera
	private GameObject particleCamera;
	
	// Skybox object
	private GameObject mSkybox;
	// Whether the camera is zoomed in on a photo
	private bool isZoomedIn;
	
	// For texture loading
	private int nextTex;
	
	// Counter of loaded textures before unloading unused assets
	private int loadcounter;
	
	// std.- To add frame
	private int frameCount = 1;
	
	// Bg particle
	private GameObject bgparticle;

	void Start ()
	{
		// Capacities are hints only; initSets adds one entry per set, nine in all, to each list.
		list_photos = new List<List<GameObject>>(6);
		list_camTarget0 = new List<camAndTarget>(6);
		list_camTarget1 = new List<camAndTarget>(6);
		list_fadeCounter = new List<int>(5);
		// Starts the background loader just past the textures already cached, so it never reloads
		// one of those.
		nextTex = GameController.texList.Count;
		
		mainCamera = Camera.mainCamera;
		mainCamera.transform.position = Vector3.zero;
		mainCamera.clearFlags = CameraClearFlags.SolidColor;
		
		cam = mainCamera.gameObject;
		target = mainCamera.transform;
		
		mSkybox = new GameObject("skybox");
		
		// Runs before initSets so mSkybox already holds a background before any set is shown.
		changeBg(GameController.flg_bg);
		
		// initSets ends by calling moveToNewCollage, so collage and ani are set before setMode and
		// setSpeed read them.
		initSets();
		
		setMode(GameController.flg_swipMode);
		
		if (GameController.flg_particle <= 3) {
			addParticleEffect(GameController.flg_particle, GameController.flg_particleOption);
		}
		
		if (GameController.flg_bg != 0) {
			changeBg (GameController.flg_bg);
		}
		setSpeed(GameController.flg_time);

		// Further pictures are streamed in only when more than 16 addresses exist, one every 6
		// seconds.
		if (!GameController.flg_defaultPic && GameController.address_img.Count > GameController.CACHED_PICTURES) {
			StartCoroutine(texLoadingLoop(6));
		}

		if (GameController.flg_frame != 0) {
			changeFrame(GameController.flg_frame.ToString());
		}

	}
	
	void FixedUpdate ()
	{
		// idle is held true while a set is being swapped, so no frame moves the camera toward a
		// half-built target.
		if (idle || collage == null) {
			return;
		}
	
		// if it is moving from set creation
		if (movingFromSet) {
			
			// Each step covers 10% of the remaining distance, so the camera eases in and never
			// lands exactly; the 0.005 checks below end the move.
			mainCamera.transform.position = Vector3.Lerp(
				mainCamera.transform.position, 
				cameraDestination, 
				0.1f);
			
			// The look-at point eases faster (20% per step) than the camera, so the view turns
			// before the camera arrives.
			targetVector = Vector3.Lerp (
				targetVector, 
				targetDestination,
				0.2f);
			
			mainCamera.transform.LookAt (targetVector);
			if(particleCamera != null) {
				// The weather camera follows at a tenth of the main camera's offset, pushed 5
				// units along z, so particles drift slower than the collage.
				particleCamera.transform.position = mainCamera.transform.position/10 + new Vector3(0,0,5);
			}
			
			// Only x and y are compared; z is not checked before the move counts as finished.
			if(Math.Abs(mainCamera.transform.position.x - cameraDestination.x) < 0.005F){
				if(Math.Abs(mainCamera.transform.position.y - cameraDestination.y) < 0.005F){
					if(collage != null)
					{
						movingFromSet = false;
						// After a zoom the camera stays still until the next tap; the set
						// animation is not restarted.
						if(isZoomedIn){
							idle = true;
						}else{
							if(currentMode != modeSwip)
							{
								if(currentMode == modeSandA)
								{
									// Swip-and-auto loops the set animation; auto plays it once so
									// its end event can trigger the next set.
									ani.wrapMode = WrapMode.Loop;	
								}
								else
								{
									ani.wrapMode = WrapMode.Default;	
								}
								ani.Play("VER3_ANI");
								ani["VER3_ANI"].speed = cameraSpeed;
							}
						}
					}
				}
			}
			
		} else {
			if(currentMode == modeSwip)
			{
				targetVector = Vector3.Lerp (
					targetVector, 
					targetDestination,
					0.2f);
				
				mainCamera.transform.LookAt (targetVector);
			}
			else
			{
				// Outside swip mode the main camera copies the animated set camera each step, so
				// the animation drives the view.
				mainCamera.transform.position = cam.transform.position;
				targetVector = Vector3.Lerp (
					targetVector, 
					targetDestination,
					0.2f);
				mainCamera.transform.LookAt (targetVector);
				if(particleCamera != null) {
					particleCamera.transform.position = mainCamera.transform.position/10 + new Vector3(0,0,5);
				}
			}
		}
	}
	
	/// <summary>
	/// Builds all nine sets at random positions within plus or minus range, hidden until their turn
	/// comes.
	/// </summary>
	private void initSets ()
	{ 
		list_frameMaterial = new List<Material>(10);
		// Frame meshes get fixed bounds so culling matches the frame size whatever the photo
		// scale.
		Vector3 frameSize = new  Vector3 (6.2F, 7.0F, 0.0F);
		Vector3 offset = new Vector3 (0.0F, 0.0F, 0.5F);
		
		Vector3 boundSize= new  Vector3 (12, 12, 0);
		
		//Init each collage set
		list_collageSets = new List<GameObject>(9);
		
		// Set prefabs are named with suffixes 1 to 9; the loop bound must match the number of
		// prefabs.
		for (int i = 0; i < 9; i++) {
			GameObject e = (GameObject)Instantiate(Resources.Load("collageset_v4/photoCollege_ver4_set" + (i+1)), 
				new Vector3 (UnityEngine.Random.Range(-range, range), 
				UnityEngine.Random.Range(-range, range), 
				UnityEngine.Random.Range(-range, range)), 
				Quaternion.identity);
			
			list_collageSets.Add(e);
			
			List<GameObject> list = new List<GameObject>(20);
			
			camAndTarget cnt = new camAndTarget();
			camAndTarget cnt1 = new camAndTarget();
			
			ct = e.transform;
			
			// Each set gets its own frame material copy so changeFrame can retexture all sets
			// through list_frameMaterial.
			Material frameMat = (Material)Instantiate(Resources.Load("collageFrame"));
			
			string compareString = string.Empty;
			//Loop through each child in the set
			for (int j = 0; j<ct.GetChildCount(); j++) {
				current = ct.GetChild (j);
				
				// Children without a MeshRenderer are camera or target markers, matched by
				// lower-cased name; any other such name is ignored.
				if( (current.gameObject.GetComponent<MeshRenderer>()== null)  ) { 
					compareString = current.gameObject.name.ToLower ();
					switch (compareString) {
					case "camera001":
						cnt.setCamera = current.gameObject;
						break;
					case "camera002":
						cnt1.setCamera = current.gameObject;
						break;
					case "camera001.target":
						cnt.setTarget = current;
						break;
					case "camera002.target":
						cnt1.setTarget = current;
						break;
					}
				}
				else {
					// Wraps the texture index if the cached list has shrunk below it.
					if(texCount >= GameController.texList.Count) {
						texCount = 0;
					}
					
					// Each photo child is expected to have its frame as child 0.
					Transform child = current.GetChild (0);

					child.renderer.sharedMaterial = frameMat;
					
					Bounds b = new Bounds(offset, frameSize);
					child.GetComponent<MeshFilter>().mesh.bounds = b;
					
					b = new Bounds(Vector3.zero, boundSize);
					current.GetComponent<MeshFilter>().mesh.bounds = b;
					
					//Cache the object which box and texture components need to be changed
					list.Add (current.gameObject);
					
					//Add slide show components to the object
					current.gameObject.AddComponent<RandomMovement>();
					
				}
				
				
			}
			
			list_frameMaterial.Add(frameMat);
			list_camTarget0.Add(cnt);
			list_camTarget1.Add(cnt1);
			list_photos.Add(list);
			e.SetActive(false);

			// Init fade counter
			
			list_fadeCounter.Add(0);	
		}
		
		// Shows the first set; ani is still null here, so no fade-out starts.
		moveToNewCollage();
	}
	
	//Set the mode of the screen
	public void setMode(int mode){
		
		currentMode = mode;
		
		// Both swip and swip-and-auto count as swip mode for input and for the camera pair chosen.
		if (mode == modeSwip || mode == modeSandA) {
			swipMode = true;
		} else {
			swipMode = false;
		}
		
		// Only switches sets once one exists; on the first call from Start the set is already
		// showing.
		if(collage != null) {
		
			moveToNewCollage();
			
		}

		setSpeed(GameController.flg_time);
	}
	
	// Delete obsolete set
	IEnumerator deactivateCollage(GameObject go, int time, int count){
		go.animation.Play("blank");
		
		// A set re-shown before its countdown ends raises the counter again, so the countdown runs
		// longer.
		while(list_fadeCounter[count]>0) {
			yield return new WaitForSeconds(time);
			list_fadeCounter[count]--;
		}
		
		if(go != collage)
		{
			foreach(GameObject p in list_photos[count]) {
				p.AddComponent<FadeAwayV3>();
			}
		}
	}
	
	// Reset target and camera
	private void resetCameraAndTarget(camAndTarget obj){
		target = obj.setTarget;
		cam = obj.setCamera;
		defaultTargetPosition = target.position;
	}
	
	// Change the collage position
	private void resetPosition(GameObject obj)
	{	
		// Stops each photo's motion, moves the set, then gives each photo its new world position
		// as origin, so the motion does not pull it back.
		list_move = new List<RandomMovement>(14);

		foreach(GameObject go in list_photos[setCount]){
			RandomMovement rm = go.GetComponent<RandomMovement>();
			rm.stop();
			list_move.Add(rm);
		}
		
		obj.transform.position = new Vector3(UnityEngine.Random.Range(-range,range), 
				UnityEngine.Random.Range(-range,range), 
				UnityEngine.Random.Range(-range,range)); 
		
		
		foreach(RandomMovement rm in list_move){
			rm.setOrigin(rm.gameObject.transform.position);
		}
	}
	
	// Change the set
	private void moveToNewCollage() {

		idle = true;
		
		// Counts the set being left; a coroutine starts only on the first count, so repeated swaps
		// never run two fades for one set.
		list_fadeCounter[setCount]++;
		
		if(ani != null) {
			if(list_fadeCounter[setCount] == 1) {
				
				//Delete the obsolete set
				StartCoroutine(deactivateCollage(collage, 5, setCount));
			}	
		} else {
			// On the first call no set is being left, so the counter raised just above is cleared.
			list_fadeCounter[0] = 0;
		}
		
		//Change the array
		setCount++;
		// Cycles through the nine sets: 8 wraps to 0.
		if (setCount >= 9) {
			setCount = 0;
		}
		
		collage = list_collageSets[setCount];
		collage.SetActive(true);
		
		//Change the photos
		foreach(GameObject go in list_photos[setCount]) {
			go.SetActive(true);
		}
		
		resetPosition(collage);
		//Find new Animation
		ani = collage.animation;
		
		//Begin to iniate another set and move camera to the targeting collage
		
		//First we have to set the new start position and the destination position for the camera and target
		//First let us change the target and camera as the set change
		if (swipMode) {
			// Swip modes use the Camera002 pair, auto uses Camera001.
			resetCameraAndTarget(list_camTarget1[setCount]);
		} else {
			resetCameraAndTarget(list_camTarget0[setCount]);
			
		}
		
		//Reset the texture position
		foreach(GameObject go in list_photos[setCount]) {
			
			// Photos take textures in turn from the shared cache and wrap at its end, so sets
			// repeat pictures once the cache runs out.
			go.renderer.material.mainTexture = GameController.texList[texCount];
			go.transform.localScale = 
				new Vector3(GameController.xScaleTemp[texCount],
							GameController.yScaleTemp[texCount],
							1);
			
			texCount++;
			if(texCount >= GameController.texList.Count) {
				texCount = 0;
			}
			
		}

		// Camera and look-at point ease toward the new set's camera pair in FixedUpdate.
		cameraDestination = cam.transform.position;
		targetDestination = target.position;
		
		movingFromSet = true;
		idle = false;

	}
	
	/**
	 * Effect Creation.
	 * Property sets the emission: 0 low, 1 medium, otherwise high.
	 * */
	public void addParticleEffect(int type, int property)
	{
		
		if(particle != null) {
			Destroy(particle);
		}
		
		
		
		//snow
		if (type == 1) {
			particle = (GameObject)Instantiate(Resources.Load("CollageSnowParticle"));
			ParticleEmitter e = particle.GetComponent<ParticleEmitter>();	
			// Property 0 is low, 1 medium, any other value high; min and max are equal so emission
			// stays constant.
			if (property == 0) {
				e.minEmission = 15;
				e.maxEmission = 15;
			
			} else if (property == 1) {
				e.minEmission = 25;
				e.maxEmission = 25;
			
			} else {
				e.minEmission = 40;
				e.maxEmission = 40;
			}
		} 
		//rain
		else if (type == 0) {
			particle = (GameObject)Instantiate(Resources.Load("CollageRainParticle"));
			ParticleEmitter e = particle.GetComponent<ParticleEmitter>();	
			if (property == 0) {
				e.minEmission = 50;
				e.maxEmission = 50;
			
			} else if (property == 1) {
				e.minEmission = 125;
				e.maxEmission = 125;
			
			} else {
				e.minEmission = 300;
				e.maxEmission = 300;
			}
		} 
		//leaves
		else if (type == 2) {
			particle = (GameObject)Instantiate(Resources.Load("CollageLeaveParticle"));
			ParticleEmitter e = particle.GetComponent<ParticleEmitter>();	
			if (property == 0) {
				e.minEmission = 10;
				e.maxEmission = 10;
			} else if (property == 1) {
				e.minEmission = 20;
				e.maxEmission = 20;
				
			} else {
				e.minEmission = 40;
				e.maxEmission = 40;
			}
		} 
		//flowers
		else if (type == 3) {
			particle = (GameObject)Instantiate(Resources.Load("CollageFlowerParticle"));
			ParticleEmitter e = particle.GetComponent<ParticleEmitter>();	
			if (property== 0) {
				e.minEmission = 10;
				e.maxEmission = 10;
			
			} else if (property == 1) {
				e.minEmission = 20;
				e.maxEmission = 20;
			
			} else {
				e.minEmission = 40;
				e.maxEmission = 40;
			}
		} 

		// Particle prefabs are expected to hold their camera as child 0; an unknown type leaves
		// particle null.
		if(particle != null) {
			particleCamera = particle.transform.GetChild(0).gameObject;
		}
	}
	
	// Called by the js, reset the parameter and change layout
	public void onOffsetChanged(){
		if (swipMode) {
		
			isZoomedIn = false;
			idle = false;
			// In auto mode the animation end event changes sets, so a swipe only clears the zoom.
			if(currentMode != modeAuto) {
				moveToNewCollage();	
			}
		}
	}
	
	// Change the frame
	public void changeFrame(string para) {
		// Values above 5 are rejected; Convert.ToInt16 throws on non-numeric text.
		int intpara = Convert.ToInt16(para);
		
		if (intpara > 5) {
			print("frame out of bound");
			return;
		}
		
		Texture2D t = (Texture2D)Instantiate(Resources.Load("collage_frame/frame_" + intpara));
		foreach (Material go in list_frameMaterial) {
			go.mainTexture = t;
		}
		
	}
	
	// Change the background
	public void changeBg(int number) {

		if (bgparticle != null) {
			Destroy(bgparticle);
			bgparticle = null;
		}

		//Tiled image
		if (number >= 24) {
			if (GameController.tiledBgAddress.Equals(string.Empty)) {

				print ("err... tiled address not set");
				changeBg(18);
			}
			else {

				Texture2D t = new Texture2D(2, 2);
				t.LoadImage(GameController.GetBytesFromFile(GameController.tiledBgAddress));
				Destroy(mSkybox);
				mSkybox = (GameObject)Instantiate(Resources.Load("photoCollege_bgl"));
				mSkybox.renderer.material.mainTexture = t;
				
			}
		}
		//Particle
		else if (number == 23) {
			
			// Particle backgrounds (21 to 23) clear only depth and return early, skipping the
			// reset to SolidColor at the end.
			mainCamera.clearFlags = CameraClearFlags.Depth;
			
			if (mSkybox != null) {
				Destroy(mSkybox);
				mSkybox = new GameObject("empty");
			}
			
			bgparticle = (GameObject) Instantiate(Resources.Load("lightorb_collage"));
			Resources.UnloadUnusedAssets();
			return;
			
		} else if (number == 22) {

			mainCamera.clearFlags = CameraClearFlags.Depth;
			
			if (mSkybox != null) {
				Destroy(mSkybox);
				mSkybox = new GameObject("empty");
			}

			bgparticle = (GameObject) Instantiate(Resources.Load("lightPillar_collage"));
			Resources.UnloadUnusedAssets();
			return;
			
		} else if (number == 21) {

			mainCamera.clearFlags = CameraClearFlags.Depth;
			
			if (mSkybox != null) {
				Destroy(mSkybox);
				mSkybox = new GameObject("empty");
			}

			bgparticle = (GameObject) Instantiate(Resources.Load("starfield_collage"));
			Resources.UnloadUnusedAssets();
			return;
			
		//Static image
		} else if (number == 20) {
			Destroy(mSkybox);
			mSkybox = (GameObject)Instantiate(Resources.Load("photoCollege_bgl_sky"));
		} else if (number > 17) {
			Destroy(mSkybox);
			mSkybox = (GameObject)Instantiate(Resources.Load("photoCollege_bgu" + number));
		} else if (number > 13) {
			// 14 to 17, 6 to 13 and 0 to 5 each share one prefab; if it is already shown only its
			// texture changes, found by the clone name Unity gives.
			if (mSkybox.name.Equals("photoCollege_bgh(Clone)")) {
				mSkybox.renderer.material.mainTexture 
					= (Texture2D)(Resources.Load("tiled_texture_set/bgtex" + number));
			} else {
				Destroy(mSkybox);
				mSkybox = (GameObject)Instantiate(Resources.Load("photoCollege_bgh"));
				mSkybox.renderer.material.mainTexture 
					= (Texture2D)(Resources.Load("tiled_texture_set/bgtex" + number));
			}
			
		} else if (number > 5) {
			if (mSkybox.name.Equals("photoCollege_bgl(Clone)")) {
				mSkybox.renderer.material.mainTexture
					= (Texture2D)(Resources.Load("tiled_texture_set/bgtex" + number));
			} else {
				Destroy(mSkybox);
				mSkybox = (GameObject)Instantiate(Resources.Load("photoCollege_bgl"));
				mSkybox.renderer.material.mainTexture 
					= (Texture2D)(Resources.Load("tiled_texture_set/bgtex" + number));
			}
		} else {
			if (mSkybox.name.Equals("photoCollege_bgs(Clone)")) {
				mSkybox.renderer.material.mainTexture
					= (Texture2D)(Resources.Load("tiled_texture_set/bgtex" + number));
			} else {
				Destroy(mSkybox);
				mSkybox = (GameObject)Instantiate(Resources.Load("photoCollege_bgs"));
				mSkybox.renderer.material.mainTexture 
					= (Texture2D)(Resources.Load("tiled_texture_set/bgtex" + number));
			}
		}
		Resources.UnloadUnusedAssets();
		mainCamera.clearFlags = CameraClearFlags.SolidColor;
	}
	
	// If not in swip mode, call this function whenever the camera arrives at his destination, also at the start
	IEnumerator createSetInSec(int time)
	{
		yield return new WaitForSeconds(time);
		moveToNewCollage();
	}
	
	public void onEndAnimation(){
		if (!swipMode) {
			StartCoroutine(createSetInSec(0));
		}
	}
	
	private void onLeftClick(){
		if (Input.GetMouseButtonUp(0))
        {
            Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);

            Debug.DrawRay(ray.origin, ray.direction * 10, Color.cyan);

            RaycastHit hit;
            //Shoot ray to check whether any related object is hit
            if (Physics.Raycast(ray, out hit)) {
				//Stop the animation of target before it arrive
				if(!isZoomedIn){
					// Pauses the set animation so the camera can zoom onto the hit photo.
					ani["VER3_ANI"].speed = 0.0F;
				}
                targetDestination = hit.collider.transform.position;
				// The camera stops 13 units along z from the photo, looking at it.
				cameraDestination = new Vector3(targetDestination.x, targetDestination.y, targetDestination.z + 13);
				idle = false;
				movingFromSet = true;
				isZoomedIn = true;
			}
			// Zoom out 
			else {
				// A tap on empty space zooms back out only when zoomed in.
				if(isZoomedIn) {
					if (swipMode) {
						resetCameraAndTarget(list_camTarget1[setCount]);
					} else {
						resetCameraAndTarget(list_camTarget0[setCount]);
					}
					cameraDestination = cam.transform.position;
					targetDestination = target.position;
					idle = false;
					movingFromSet = true;
					isZoomedIn = false;
				}
			}
		}
	}
	
	//Called by the js, to shoot ray
	public void shootRay(string pPosition)
	{
		string [] v = pPosition.Split (',');
		
	    // The y value is flipped since the caller counts from the top and Unity screen space from
	    // the bottom.
	    Vector3 vv = new Vector3(float.Parse(v[0]), Screen.height - float.Parse(v[1]), 0);
        Ray ray = mainCamera.ScreenPointToRay(vv);
		
		RaycastHit hit;
        //Shoot ray to check whether any related object is hit
        if (Physics.Raycast(ray, out hit)) {
			//Stop the animation of target before it arrive
			if(!isZoomedIn){
				ani["VER3_ANI"].speed = 0.0F;
			}
            targetDestination = hit.collider.transform.position;
			cameraDestination = new Vector3(targetDestination.x, targetDestination.y, targetDestination.z + 13);
			idle = false;
			movingFromSet = true;
			isZoomedIn = true;
		}
		// Zoom out 
		else {
			if(isZoomedIn) {
				if (swipMode) {
					resetCameraAndTarget(list_camTarget1[setCount]);
				} else {
					resetCameraAndTarget(list_camTarget0[setCount]);
				}
				cameraDestination = cam.transform.position;
				targetDestination = target.position;
				idle = false;
				movingFromSet = true;
				isZoomedIn = false;
			}
		}
	}

	//Load texture from library and cache
	IEnumerator texLoadingLoop(int time) {
		while(true) {
			yield return new WaitForSeconds(time);
			
			Texture2D tex = new Texture2D(2,2);
			
			// Picks the next picture from a shuffled order and appends it while dropping the
			// oldest, so the cache size stays the same.
			int nextRanmdom = GameController.list_random[nextTex];

			print ("next random is " + nextRanmdom);
			
			tex.LoadImage(GameController.GetBytesFromFile(GameController.address_img[nextRanmdom]));
			
			GameController.texList.Add(tex);
			GameController.texList.RemoveAt(0);
			
			// Scale lists are shifted the same way so their indices stay matched to texList.
			GameController.xScaleTemp.Add (GameController.xScale[nextRanmdom]);
			GameController.xScaleTemp.RemoveAt(0);
			GameController.yScaleTemp.Add (GameController.yScale[nextRanmdom]);
			GameController.yScaleTemp.RemoveAt(0);
			
			nextTex++;

			//Reset index
			if(nextTex >= GameController.list_random.Count) {
				GameController.list_random = GameController.getRandomPic(GameController.imageCount, GameController.imageCount);
				nextTex = 0;
			}

			loadcounter++;

			// Frees dropped textures every 4 loads, that is every 24 seconds with the interval of
			// 6.
			if(loadcounter >= 4) {
				Resources.UnloadUnusedAssets();
				loadcounter = 0;
			}

		}
		
	}

	//Called by mouseover function(deprecated)
	public void changeFrameTexture(string s) {

		print (frameCount);

		Texture2D t = (Texture2D)Instantiate (Resources.Load ("collage_frame/frame_" + frameCount));

		foreach (Material go in list_frameMaterial) {
				go.mainTexture = t;
		}

		frameCount++;
		
		// Cycles frames 1 to 5, never 0.
		if (frameCount >= 6) {
				frameCount = 1;
		}
	}
	
	// Called by mouseover function(deprecated)
	private void moveTarget(string delta) {
		string [] v = delta.Split (',');
		
		float tempXposition = 
			(float)Convert.ToDouble(v[0])
				+ defaultTargetPosition.x;
		
		float tempYposition = 
			(float)Convert.ToDouble(v[1]) + defaultTargetPosition.y;
		
		targetDestination = new Vector3 (
			tempXposition,
			tempYposition,
			defaultTargetPosition.z);
		
	}
	
	//Set the speed according to the setting at the frame
	public void setSpeed(float percent){
		if(currentMode == modeSandA) {
			// percent 0 to 100 maps to 0.1 to 1.0, then scaled; e.g. 50 gives 0.55 times 0.4 =
			// 0.22, or 0.11 in swip-and-auto.
			cameraSpeed =  (0.1F + 0.9F * percent * 0.01F) * 0.2F;
		} else {
			cameraSpeed =  (0.1F + 0.9F * percent * 0.01F) * 0.4F;
		}

		// Requires a current collage; it holds one only after initSets.
		collage.animation ["VER3_ANI"].speed = cameraSpeed;
	}
	
	//Terminate the current theme
	public void terminatTheme() {
		
		idle = true;
	
		foreach(GameObject go in list_collageSets) {
			Destroy(go);
		}
		
		if(particle != null) {
			Destroy(particle);	
		}
		
		Destroy(mSkybox);
		Destroy(bgparticle);
		Destroy(this.gameObject);
	}
	
}
