/*
 * Drops pictures into view one after another while the main camera either follows swipe commands
 * or sweeps back and forth on its own. Start sets up the camera, background and object pools, may
 * add a weather particle effect, starts background coroutines and drops the first picture set.
 * Each createPicset call schedules the next one after dropDelay seconds, so drops form a
 * self-repeating chain. Pooled drop sets and flick objects are reused in round-robin order.
 * picsOnScreen lists the visible pictures so their mesh bounds can be lowered on each new arrival,
 * and its oldest entry is removed when a fade begins.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The pools, counters and camera targets below are shared between the Unity callbacks, the
/// coroutines and the public methods.
/// </summary>
public class DropPicController : MonoBehaviour {
	private Camera camera;
	private GameObject bgCamera;
	private GameObject picset;
	private GameObject bgplane;

	private List<string> autoScrollClips;
	private List<GameObject> picsOnScreen;
	private List<GameObject> shadowsOnScreen;

	private bool swipMode;
	/// <summary>
	/// Start compares these with GameController.flg_swipMode, so any value other than 0 selects
	/// auto mode.
	/// </summary>
	public static int MODE_SWIPE = 0, MODE_AUTO = 1;
	/// <summary>
	/// In swipe mode startPosition is the committed camera target and endPosition is the target
	/// FixedUpdate eases toward; resetCamera moves only endPosition, and onOffsetChanged commits
	/// it.
	/// </summary>
	private Vector3 startPosition, endPosition;
	
	//drop
	public int dropDelay;
	
	/// <summary>
	/// Progress of the current auto sweep. It grows from 0 and is reset once it reaches 1.
	/// </summary>
	private float timeCount;
	
	/// <summary>
	/// Direction of the auto sweep. It flips at the end of each sweep and also decides which side
	/// of the camera new drops and particles appear on.
	/// </summary>
	private bool rewind;
	
	/// <summary>
	/// picCount indexes the clip within the current set (swipe) or into list_sa (auto), texCount
	/// indexes GameController.texList, and setCount indexes list_ss.
	/// </summary>
	private int picCount = 0, texCount = 0, setCount = 0;
	
	private GameObject particle;

	/// <summary>
	/// The cached width lets FixedUpdate recompute the visible half-width and full width, used by
	/// flick, only when Screen.width changes.
	/// </summary>
	private int screenWidth;
	private float screenHalf;
	private float screenLength;

	void Start()
	{
		// swipMode must be set before setupController and addParticleEffect, because both read it.
		camera = Camera.mainCamera;
	
		swipMode = (GameController.flg_swipMode == MODE_SWIPE);		
		setupController();
		
		// Values up to 3 select an effect; larger values leave the scene without one.
		if(GameController.flg_particle <= 3){
			addParticleEffect(GameController.flg_particle, GameController.flg_particleOption);	
		}
		
		// Rotating textures in from disk is needed only for user images when more exist than are
		// held in the cache.
		if(!GameController.flg_defaultPic && GameController.imageCount > GameController.CACHED_PICTURES){
			StartCoroutine(texLoadingLoop(2));	
		}
		
		StartCoroutine(unloadingAssetLoop(20));
		
		// The first set drops at y 0, z 0; later drops from createPicsetInSec use DROP_Y and
		// DROP_Z.
		createPicset(new Vector3(camera.transform.position.x,0,0));
	}
	
	/// <summary>
	/// Frees assets no longer referenced every sec seconds for as long as this controller exists.
	/// </summary>
	IEnumerator unloadingAssetLoop(int sec){
		while(true){
			yield return new WaitForSeconds(sec);
			Resources.UnloadUnusedAssets();	
		}
	}
	
	void FixedUpdate()
	{		
		// screenWidth starts at 0, so this runs on the first step. Example at 1920x1080: 13.953 ×
		// 1.7778 ≈ 24.805, 11.076 − 24.805 ≈ −13.729, so screenHalf ≈ 20.729 and screenLength ≈
		// 41.458. The float cast keeps the ratio from being integer-divided.
		if(screenWidth != Screen.width){
			screenWidth = Screen.width;
			screenHalf = MAX_OFFSET - ((PORTRAIT - LANDSCAPE * (screenWidth / (float) Screen.height)));
			screenLength = screenHalf * 2;
		}
		if(swipMode){
			Vector3 positionTemp = camera.transform.position;
			// After the camera has drifted 416 units or more either way, both targets return to x
			// 0, so later swipes are measured from the origin again and the lerp below carries the
			// camera back gradually.
			if(Math.Abs(positionTemp.x) >= COLLASPE_TRIG){
				endPosition = new Vector3(0, CAMERA_Y_POSITION, CAMERA_Z_POSITION);
				startPosition = endPosition;
			}
			// Each fixed step covers 10% of the remaining distance, so movement slows as the
			// target nears.
			camera.transform.position = Vector3.Lerp(camera.transform.position,endPosition,0.1f);
		}else{
			// At the end of a sweep the direction flips and the particle effect moves to the side
			// the camera now heads toward: rewind turning false puts it on the +x side.
			if(timeCount >= 1){
                if (rewind)
                {
                    rewind = false;
                    changeParticlePlacement(true);
                }else{
                    rewind = true;
                    changeParticlePlacement(false);
                }
                timeCount = 0;
            }
            // timeCount is advanced inside the call by Time.deltaTime × 0.00362, so a sweep takes
            // about 1 / 0.00362 ≈ 276 seconds. easeCubic receives start 0, length TRAVEL_LENGTH,
            // duration 1 and the current direction.
            if (rewind)
            {
                camera.transform.position = new Vector3(Helper.easeCubic(timeCount += Time.deltaTime * SPEED_RATE, 0, TRAVEL_LENGTH, 1, rewind), camera.transform.position.y, camera.transform.position.z);
            }
            else{
                camera.transform.position = new Vector3(Helper.easeCubic(timeCount += Time.deltaTime * SPEED_RATE, 0, TRAVEL_LENGTH, 1, rewind), camera.transform.position.y, camera.transform.position.z);
            }
		}
	}

	
	public void resetCamera(String percent){
		// Offsets from the committed startPosition, so repeated calls do not add up. "0.5" with
		// deltaX 7 targets 3.5 right of it. float.Parse throws on text that is not a number.
		endPosition = new Vector3(startPosition.x + float.Parse(percent)*deltaX,CAMERA_Y_POSITION,CAMERA_Z_POSITION);
	}
	
	public void onOffsetChanged(int direction){
		// FRONT moves the committed target deltaX right, BACK moves it left and SLIDING_STATE
		// drops any uncommitted offset. Any other value commits whatever endPosition holds, such
		// as one set by resetCamera. Auto mode ignores all calls.
		if(swipMode){
			switch(direction){
				case FRONT:{
						endPosition = new Vector3(startPosition.x + deltaX,CAMERA_Y_POSITION,CAMERA_Z_POSITION);
						break;
					}
				case BACK:{
						endPosition = new Vector3(startPosition.x - deltaX,CAMERA_Y_POSITION,CAMERA_Z_POSITION);
						break;
					}
				case SLIDING_STATE:{
						endPosition = startPosition;
						break;
					}
			}
			startPosition = endPosition;
		}
	}
	
	private void setupController(){
		// The pools must exist before createPicset runs from Start.
		createListPic();
		list_ss = GameController.getRandomPic(TYPE_COUNT,TYPE_COUNT);
		
		camera = Camera.mainCamera;
		// Matches CAMERA_Y_POSITION and CAMERA_Z_POSITION, which the swipe targets reuse.
		camera.transform.position = new Vector3 (0, 12, -10);
		camera.transform.rotation = Quaternion.Euler(65, 0, 0);
		// Only the depth buffer is cleared, so colour drawn earlier by another camera, such as the
		// background one, stays under the pictures.
		camera.clearFlags = CameraClearFlags.Depth;

		bgCamera = (GameObject)Instantiate(Resources.Load("bgcamera"));
		bgCamera.transform.position = camera.transform.position;
		bgCamera.transform.rotation = camera.transform.rotation;
		// Parenting makes the background camera follow every move of the main camera.
		bgCamera.transform.parent = camera.transform;
		// A placeholder so changeBg's name checks and Destroy calls have an object on the first
		// call.
		bgplane = new GameObject("skybox");
		changeBg(GameController.flg_bg);
				
		picsOnScreen = new List<GameObject>(20);
		
		// Resource names of the auto-mode clips. list_sa holds indices into this list.
		autoScrollClips = new List<string>(11);
		
		autoScrollClips.Add("dropnew0-2");
		autoScrollClips.Add("dropnew0-3");
		autoScrollClips.Add("dropnew1-4");
		autoScrollClips.Add("dropnew1-3");
		autoScrollClips.Add("dropnew1-2");
		autoScrollClips.Add("dropnew2-1");
		autoScrollClips.Add("dropnew2-3");
		autoScrollClips.Add("dropnew2-7");
		autoScrollClips.Add("dropnew3-0");
		autoScrollClips.Add("dropnew3-1");
		autoScrollClips.Add("dropnew3-6");
		list_sa = GameController.getRandomPic(autoScrollClips.Count, autoScrollClips.Count);
		
		// In swipe mode this sets the first target deltaX to the right of x 0, so the camera
		// glides from 0 to 7 at start.
		onOffsetChanged(FRONT);
	}
	
	private List<GameObject> list_flick, list_dropPic;
	private List<AnimationClip> list_clips;
	
	/// <summary>
	/// 15 drop sets and 15 flick clips are pooled, plus 30 flick objects; layer 4 holds space
	/// background particles.
	/// </summary>
	private const int NUMBER_OF_DROP = 15, NUMBER_OF_FLICK = 30, LAYER_OF_BACKGROUND = 4;
	
    /// <summary>
    /// Builds every pool once, deactivated, so later drops and flicks only reposition and
    /// reactivate objects.
    /// </summary>
    private void createListPic()
    {
        Vector3 center = new Vector3(0, 0, -1.5f);

        list_flick = new List<GameObject>(NUMBER_OF_FLICK);
        list_dropPic = new List<GameObject>(NUMBER_OF_DROP);
        list_clips = new List<AnimationClip>(NUMBER_OF_DROP);

        // The loop runs from 1 to 15 because the clip resources are numbered from 1, so
        // list_clips[k] holds clip_flick_(k+1).
        for (int i = 1; i < NUMBER_OF_DROP + 1; i++)
        {
            AnimationClip acp = (AnimationClip) Instantiate(Resources.Load("DropTheme/flick_set/clip_flick_" + i));
            list_clips.Add(acp);
        }

        for (int i = 0; i < NUMBER_OF_DROP; i++)
        {
            // Random.Range with ints excludes the upper bound, so each set uses one of drop_set1
            // to drop_set3.
            GameObject obj = (GameObject) Instantiate(Resources.Load("drop_set" + UnityEngine.Random.Range(1, SHAPE_COUNT + 1)));
            list_dropPic.Add(obj);
            // Only the mesh three levels down the hierarchy gets its bounds centre moved.
            resetBoundCenter(obj.transform.GetChild(0).GetChild(0).GetChild(0).gameObject, center);
            obj.SetActive(false);
        }

        for (int i = 0; i < NUMBER_OF_FLICK; i++)
        {
            GameObject obj = (GameObject) Instantiate(Resources.Load("DropTheme/flick_set/album_flick_bottom"));
            list_flick.Add(obj);
            resetBoundCenter(obj.transform.GetChild(0).GetChild(0).GetChild(0).gameObject, center);
            obj.SetActive(false);
        }        
    }
	
    /// <summary>
    /// Keeps the bounds size and moves only its centre. MeshFilter.mesh returns this object's own
    /// mesh instance, so other copies of the prefab are unaffected.
    /// </summary>
    private void resetBoundCenter(GameObject obj, Vector3 center)
    {
        Mesh mesh = obj.GetComponent<MeshFilter>().mesh;
        mesh.bounds = new Bounds(center, mesh.bounds.size);
    }
	
    private void resetBGParticle()
    {
        // Slots are checked for null because each background fills a different number of them.
        // Clearing a slot lets changeBg refill it.
        for (int i = 0; i < bgparticle.Length; i++)
        {
            if (bgparticle[i] != null)
            {
                Destroy(bgparticle[i]);
                bgparticle[i] = null;
            }
        }
    }
	
	/// <summary>
	/// Runs time seconds after a drop. It removes the first, oldest entry of picsOnScreen, not obj
	/// itself, and starts the fade only if obj still exists.
	/// </summary>
	private IEnumerator attachFadeoutScript(GameObject obj, float time)
    {		
		yield return new WaitForSeconds(time);
		
		if(obj != null){
			picsOnScreen.RemoveAt(0);
            obj.gameObject.AddComponent<FadeAwayV2>();
		}
	}

    public void removePicOnScreen()
    {
        // Removes the oldest entry; List.RemoveAt throws if the list is empty.
        picsOnScreen.RemoveAt(0);
    }

    /// <summary>
    /// Seconds a dropped picture stays before its fade component is added.
    /// </summary>
    public const float FADING_DURATION = 20;

    private void dropNewPhoto()
    {
        // The coroutines outlive this call, so each drop schedules both its own fade and the next
        // drop.
        StartCoroutine(attachFadeoutScript(picset.transform.GetChild(0).gameObject, FADING_DURATION));
        // dropDelay is read now, so the drop already waiting keeps its delay after setPicDropDelay
        // changes it.
        StartCoroutine(createPicsetInSec(dropDelay));
    }

    /// <summary>
    /// Moves the bounds centre of every listed picture, and of its grandchild mesh, 1.95 down and 3
    /// back. The shift builds up: a picture followed by three later arrivals is lowered 5.85 and
    /// moved back 9. Callers run this before adding the newest picture, so it is not shifted.
    /// </summary>
    private void sinkBoundsOnScreen()
    {
        foreach (GameObject picp in picsOnScreen)
        {
            Mesh mesh = picp.GetComponent<MeshFilter>().mesh;
            Vector3 centerStd = mesh.bounds.center;
            mesh.bounds = new Bounds(new Vector3(centerStd.x, centerStd.y - DIFFERENCE_Y, centerStd.z - DIFFERENCE_Z), mesh.bounds.size);

            mesh = picp.transform.GetChild(0).GetChild(0).GetComponent<MeshFilter>().mesh;
            centerStd = mesh.bounds.center;
            mesh.bounds = new Bounds(new Vector3(centerStd.x, centerStd.y - DIFFERENCE_Y, centerStd.z - DIFFERENCE_Z), mesh.bounds.size);
        }
    }

	private void createPicset(Vector3 position)
	{
		// nextDrop cycles through the 15 pooled sets, so a set is reused 15 drops later.
		picset = list_dropPic[nextDrop];
	
		GameObject pic = picset.transform.GetChild(0).gameObject;
		picset.transform.position = position;
		picset.SetActive(true);
		
		attachTexture(pic);
		sinkBoundsOnScreen();
        picsOnScreen.Add(pic);

		AnimationClip clip;
		if(swipMode){
			// The resource name is "dropnew" + set value + "-" + clip index. list_clipArrayCount
			// gives the clips per set: for set value 2 picCount runs 0 to 7 before setCount
			// advances.
			clip = (AnimationClip)Instantiate(Resources.Load("dropnew" + list_ss[setCount] + "-" + picCount));
			picset.animation.AddClip(clip,"clip");
			picset.animation["clip"].speed = ANIMATE_SPEED;

            if (++picCount >= list_clipArrayCount[list_ss[setCount]])
            {
                picCount = 0;
                // After all entries of list_ss are used, a new list is requested and counting
                // restarts.
                if (++setCount >= list_ss.Count)
                {
                    setCount = 0;
                    list_ss = GameController.getRandomPic(TYPE_COUNT, TYPE_COUNT); ;
                }
            }
			
		} else {
			// Uses the clip name at index list_sa[picCount]; after all 11 entries a new list_sa is
			// requested.
			clip = (AnimationClip)Instantiate(Resources.Load(autoScrollClips[list_sa[picCount]]));
			picset.animation.AddClip(clip,"clip");
			picset.animation["clip"].speed = ANIMATE_SPEED;
			
			if(++picCount >= list_sa.Count){
				picCount = 0;
				list_sa = GameController.getRandomPic(autoScrollClips.Count, autoScrollClips.Count);
			}
		} 
		picset.animation.Play("clip");
		dropNewPhoto();
        // Wraps at the pool size of 15.
        if (++nextDrop >= list_dropPic.Count)
        {
            nextDrop = 0;
        }     
	}
	
	/// <summary>
	/// Replaces any current effect. In swipe mode it centres on the camera; in auto mode it sits 8
	/// units (rain 2) to the side, −x while rewind is true. property picks the emission range: 0,
	/// 1, or any other value.
	/// </summary>
	public void addParticleEffect(int type, int property){
		if(particle != null){
			Destroy(particle);
		}
		
		if(type == SNOW_PARTICLE){
            if (swipMode)
            {
                particle = (GameObject)Instantiate(Resources.Load("drop_SnowParticle"), new Vector3(camera.transform.position.x, camera.transform.position.y - 1, camera.transform.position.z + 6), Quaternion.identity);
            }
            else
            {
                if (rewind)
                {
                    particle = (GameObject)Instantiate(Resources.Load("drop_SnowParticle"), new Vector3(camera.transform.position.x - 8, camera.transform.position.y - 1, camera.transform.position.z + 6), Quaternion.identity);
                }
                else
                {
                    particle = (GameObject)Instantiate(Resources.Load("drop_SnowParticle"), new Vector3(camera.transform.position.x + 8, camera.transform.position.y - 1, camera.transform.position.z + 6), Quaternion.identity);
                }
            }
			// Example: snow with property 1 emits between 5 and 10.
			ParticleEmitter emitter = particle.GetComponent<ParticleEmitter>();
			if(property == 0){
				emitter.minEmission = 1;
				emitter.maxEmission = 10;	
			}else if(property == 1){
				emitter.minEmission = 5;
				emitter.maxEmission = 10;	
			}else{
				emitter.minEmission = 10;
				emitter.maxEmission = 10;
			}
		}else if(type == RAIN_PARTICLE){
            if (swipMode)
            {
                particle = (GameObject)Instantiate(Resources.Load("drop_RainParticle"), new Vector3(camera.transform.position.x, camera.transform.position.y - 1, camera.transform.position.z + 11.3f), Quaternion.identity);
            }
            else
            {
                if (rewind)
                {
                    particle = (GameObject)Instantiate(Resources.Load("drop_RainParticle"), new Vector3(camera.transform.position.x - 2, camera.transform.position.y - 1, camera.transform.position.z + 11.3f), Quaternion.identity);
                }
                else
                {
                    particle = (GameObject)Instantiate(Resources.Load("drop_RainParticle"), new Vector3(camera.transform.position.x + 2, camera.transform.position.y - 1, camera.transform.position.z + 11.3f), Quaternion.identity);
                }
            }

            ParticleEmitter emitter = particle.GetComponent<ParticleEmitter>();
			if(property == 0){
				emitter.minEmission = 1;
				emitter.maxEmission = 25;	
			}else if(property == 1){
				emitter.minEmission = 25;
				emitter.maxEmission = 35;	
			}else{
				emitter.minEmission = 45;
				emitter.maxEmission = 50;	
			}
		}else if(type == LEAVES_PARTICLE){
			if(swipMode){
				particle = (GameObject)Instantiate(Resources.Load("drop_LeaveParticle"), new Vector3(camera.transform.position.x, camera.transform.position.y - 2, camera.transform.position.z + 2), Quaternion.identity);	
			}else{
                if (rewind)
                {
                    particle = (GameObject)Instantiate(Resources.Load("drop_LeaveParticle"), new Vector3(camera.transform.position.x - 8, camera.transform.position.y - 2, camera.transform.position.z + 2), Quaternion.identity);
                }
                else
                {
                    particle = (GameObject)Instantiate(Resources.Load("drop_LeaveParticle"), new Vector3(camera.transform.position.x + 8, camera.transform.position.y - 2, camera.transform.position.z + 2), Quaternion.identity);
                }
			}
			
			ParticleEmitter emitter = particle.GetComponent<ParticleEmitter>();
			if(property == 0){
				emitter.minEmission = 1;
				emitter.maxEmission = 10;
			}else if(property == 1){
				emitter.minEmission = 5;
				emitter.maxEmission = 15;	
			}else{
				emitter.minEmission = 10;
				emitter.maxEmission = 20;	
			}
		}else if(type == FLOWER_PARTICLE){
			if(swipMode){
				particle = (GameObject)Instantiate(Resources.Load("drop_FlowerParticle"), new Vector3(camera.transform.position.x, camera.transform.position.y - 2, camera.transform.position.z + 2), Quaternion.identity);	
			}else{
                if (rewind)
                {
                    particle = (GameObject)Instantiate(Resources.Load("drop_FlowerParticle"), new Vector3(camera.transform.position.x - 8, camera.transform.position.y - 2, camera.transform.position.z + 2), Quaternion.identity);
                }
                else
                {
                    particle = (GameObject)Instantiate(Resources.Load("drop_FlowerParticle"), new Vector3(camera.transform.position.x + 8, camera.transform.position.y - 2, camera.transform.position.z + 2), Quaternion.identity);
                }
			}
			
			ParticleEmitter emitter = particle.GetComponent<ParticleEmitter>();
			if(property == 0){
				emitter.minEmission = 1;
				emitter.maxEmission = 10;
			}else if(property == 1){
				emitter.minEmission = 5;
				emitter.maxEmission = 10;	
			}else{
				emitter.minEmission = 10;
				emitter.maxEmission = 20;
			}
		}
		
		// Parenting keeps the effect in the same place relative to the moving camera.
		particle.transform.parent = camera.transform;
	}
	
	/// <summary>
	/// World units the camera moves per swipe step; resetCamera scales it by the given fraction.
	/// </summary>
	private int deltaX = 7;
	
	/// <summary>
	/// Clip count for each set value read from list_ss.
	/// </summary>
	int[] list_clipArrayCount = {5,5,8,9,7,11};
	int nextDrop = 0;
    private List<int> list_ss;
    private List<int> list_sa;
    private int flickCount;
	
	/// <summary>
	/// Takes effect from the next scheduled drop onward.
	/// </summary>
	public void setPicDropDelay(int delay)
	{
		dropDelay = delay;
	}
	
	/// <summary>
	/// These values match GameController.flg_particle.
	/// </summary>
	private const int SNOW_PARTICLE = 1, RAIN_PARTICLE = 0, LEAVES_PARTICLE = 2, FLOWER_PARTICLE = 3;
	
    /// <summary>
    /// Identifies the effect by the "(Clone)" name Unity gives instantiated prefabs; any other
    /// name, including the flower effect, takes the last branch. The +x side is used when right is
    /// true.
    /// </summary>
    private void changeParticlePlacement(bool right)
    {
        if (right)
        {
            if (particle != null)
            {
                if (particle.name.Equals("drop_SnowParticle(Clone)") || particle.name.Equals("drop_LeaveParticle(Clone)"))
                {
                    particle.transform.position = new Vector3(camera.transform.position.x + 8, camera.transform.position.y - 1, camera.transform.position.z + 6);
                }
                else if (particle.name.Equals("drop_RainParticle(Clone)"))
                {
                    particle.transform.position = new Vector3(camera.transform.position.x + 2, camera.transform.position.y - 1, camera.transform.position.z + 6);
                }
                else
                {
                    particle.transform.position = new Vector3(camera.transform.position.x + 8, camera.transform.position.y - 3, camera.transform.position.z + 3.5f);
                }
            }
        } else {

            if (particle != null)
            {
                if (particle.name.Equals("drop_SnowParticle(Clone)") || particle.name.Equals("drop_LeaveParticle(Clone)"))
                {
                    particle.transform.position = new Vector3(camera.transform.position.x - 8, camera.transform.position.y - 1, camera.transform.position.z + 6);
                }
                else if (particle.name.Equals("drop_RainParticle(Clone)"))
                {
                    particle.transform.position = new Vector3(camera.transform.position.x - 2, camera.transform.position.y - 1, camera.transform.position.z + 6);
                }
                else
                {
                    particle.transform.position = new Vector3(camera.transform.position.x - 8, camera.transform.position.y - 3, camera.transform.position.z + 3.5f);
                }
            }
        }
    }
	
	private const int TYPE_COUNT = 5, SHAPE_COUNT = 3;
	
    /// <summary>
    /// Waits, then drops at the camera's x in swipe mode, or 5 units to the side in auto mode (−5
    /// while rewind is true).
    /// </summary>
    private IEnumerator createPicsetInSec(float time)
    {
        yield return new WaitForSeconds(time);
        if (swipMode)
        {
            createPicset(new Vector3(camera.transform.position.x, DROP_Y, DROP_Z));
        }
        else
        {
            if (rewind)
            {
                createPicset(new Vector3(camera.transform.position.x - 5, DROP_Y, DROP_Z));
            }
            else
            {
                createPicset(new Vector3(camera.transform.position.x + 5, DROP_Y, DROP_Z));
            }
        }
    }
	
    /// <summary>
    /// The order of checks sets the ranges: 24 and up loads a user tiled image; 23, 22, 21 and 20
    /// are special scenes; 18–19 load ps3Album_bgu + number; 14–17 use ps3Album_bgh; 6–13
    /// ps3Album_bgl; 5 and below ps3Album_bgs. Example: 15 shows bgtex15 on ps3Album_bgh.
    /// </summary>
    public void changeBg(int number)
    {
        // Background particles are always cleared first, so those of one scene never stay in
        // another.
        resetBGParticle();

        if (number >= TILED_USER_IMAGE)
        {
            if (GameController.tiledBgAddress.Equals(String.Empty))
            {
                print("err... tiled address not set");
                // Falls back to background 18 when no address is stored.
                changeBg(18);
                return;
            }

            // An existing plane of the right kind is kept and only its texture is swapped.
            if (!bgplane.name.Equals("ps3Album_bgl(Clone)"))
            {
                Destroy(bgplane);
                bgplane = (GameObject) Instantiate(Resources.Load("ps3Album_bgl"));
            }
            // LoadImage replaces the 2×2 placeholder with the decoded image's own size.
            Texture2D tex = new Texture2D(2, 2);
            tex.LoadImage(GameController.GetBytesFromFile(GameController.tiledBgAddress));
            bgplane.renderer.material.mainTexture = tex;
        }
        else if (number == CUSTOM_CONCENTRATION)
        {
            // Particle scenes swap the plane for an empty object named "empty", so later name
            // checks fail and a new plane is made.
            bgCamera.camera.backgroundColor = new Color(0.09765625f, 0.3203125f, 0.32421875f);
            Destroy(bgplane);
            bgplane = new GameObject("empty");
            bgparticle[0] = (GameObject)Instantiate(Resources.Load("LightPillarsParticle_drop"), new Vector3(camera.transform.position.x, 10.4f, 10.5f), Quaternion.Euler(new Vector3(324, 0, 0)));
            bgparticle[1] = (GameObject)Instantiate(Resources.Load("LightOrbsParticle_drop"), new Vector3(camera.transform.position.x, 6.79f, -2.847f), Quaternion.Euler(new Vector3(324, 0, 0)));
            bgparticle[2] = (GameObject)Instantiate(Resources.Load("LightOrbsParticleback_drop"), new Vector3(camera.transform.position.x, 9.39f, 2.046f), Quaternion.Euler(new Vector3(324, 0, 0)));

            bgparticle[0].transform.parent = camera.transform;
            bgparticle[1].transform.parent = camera.transform;
            bgparticle[2].transform.parent = camera.transform;
        }
        else if (number == CUSTOM_WIND)
        {
            bgCamera.camera.backgroundColor = new Color(0.10546875f, 0.20703125f, 0.30078125f);
            Destroy(bgplane);
            bgplane = new GameObject("empty");
            bgparticle[0] = (GameObject)Instantiate(Resources.Load("LightPillarsParticle_drop"), new Vector3(camera.transform.position.x, 10.4f, 10.5f), Quaternion.Euler(new Vector3(324, 0, 0)));

            bgparticle[0].transform.parent = camera.transform;
        }
        else if (number == CUSTOM_SPACE)
        {
            bgCamera.camera.backgroundColor = Color.black;
            Destroy(bgplane);
            bgplane = new GameObject("empty");
            bgparticle[0] = (GameObject)Instantiate(Resources.Load("StarFieldCloud_inner"), new Vector3(camera.transform.position.x, 0, -3.867f), Quaternion.Euler(new Vector3(300, 180, 0)));
            bgparticle[1] = (GameObject)Instantiate(Resources.Load("StarFieldCloud_outer"), new Vector3(camera.transform.position.x, 0, -3.867f), Quaternion.Euler(new Vector3(300, 180, 0)));
            bgparticle[2] = (GameObject)Instantiate(Resources.Load("StarFieldParticle_inner"), new Vector3(camera.transform.position.x, 0, -3.867f), Quaternion.Euler(new Vector3(300, 180, 0)));
            bgparticle[3] = (GameObject)Instantiate(Resources.Load("StarFieldParticle_outer"), new Vector3(camera.transform.position.x, 0, -3.867f), Quaternion.Euler(new Vector3(300, 180, 0)));

            // All four slots are filled in this branch, so each moves to the background layer and
            // follows the camera.
            foreach (GameObject obj in bgparticle)
            {
                obj.layer = LAYER_OF_BACKGROUND;
                obj.transform.parent = camera.transform;
            }
        }
        else if (number == CUSTOM_SKY)
        {
            Destroy(bgplane);
            bgplane = (GameObject)Instantiate(Resources.Load("ps3Album_bgl_sky"));
        }
        else if (number > CUSTOM_INDEX)
        {
            Destroy(bgplane);
            bgplane = (GameObject)Instantiate(Resources.Load("ps3Album_bgu" + number));
        }
        else if (number > CUSTOM_BACKGROUND)
        {
            if (bgplane.name.Equals("ps3Album_bgh(Clone)"))
            {
                bgplane.renderer.material.mainTexture = (Texture2D)Resources.Load("tiled_texture_set/bgtex" + number.ToString());
            }
            else
            {
                Destroy(bgplane);
                bgplane = (GameObject)Instantiate(Resources.Load("ps3Album_bgh"));
                bgplane.renderer.material.mainTexture = (Texture2D)Resources.Load("tiled_texture_set/bgtex" + number.ToString());
            }
        }
        else if (number > TILED_FIX)
        {
            if (bgplane.name.Equals("ps3Album_bgl(Clone)"))
            {
                bgplane.renderer.material.mainTexture = (Texture2D)Resources.Load("tiled_texture_set/bgtex" + number.ToString());
            }
            else
            {
                Destroy(bgplane);
                bgplane = (GameObject)Instantiate(Resources.Load("ps3Album_bgl"));
                bgplane.renderer.material.mainTexture = (Texture2D)Resources.Load("tiled_texture_set/bgtex" + number.ToString());
            }
        }
        else
        {
            if (bgplane.name.Equals("ps3Album_bgs(Clone)"))
            {
                bgplane.renderer.material.mainTexture = (Texture2D)Resources.Load("tiled_texture_set/bgtex" + number.ToString());
            }
            else
            {
                Destroy(bgplane);
                bgplane = (GameObject)Instantiate(Resources.Load("ps3Album_bgs"));
                bgplane.renderer.material.mainTexture = (Texture2D)Resources.Load("tiled_texture_set/bgtex" + number.ToString());
            }
        }

        // Frees textures and prefabs left by the replaced background.
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Up to four background particle objects; changeBg fills the slots from 0.
    /// </summary>
    private GameObject[] bgparticle = new GameObject[4];

    private void attachTexture(GameObject picplane)
    {
        // Without a texture list, pictures keep their current texture and scale.
        if (GameController.texList == null) {
            return;
        }
	   	picplane.renderer.material.mainTexture = GameController.texList[texCount];
	   	// texList, xScaleTemp and yScaleTemp are parallel lists read at the same index.
	   	picplane.transform.localScale = new Vector3(GameController.xScaleTemp[texCount],GameController.yScaleTemp[texCount],1);

		// Cycles through the list; texLoadingLoop keeps its length constant, so the index stays
		// valid.
		if(++texCount >= GameController.texList.Count){
			texCount = 0;	
		}
	}
	
	//Flick animation
	public void flick(String param){
		// param is "fraction,velocity". The fraction maps across the visible width: "0.25,-6500"
		// at 1920x1080 gives 0.25 × 41.458 − 20.729 ≈ −10.36 from the camera's x. The velocity
		// sign sets the facing (y rotation 0 or 180), and its size picks a group of three clips:
		// over 7000 gives 0–2, down to 4000 or less gives 12–14; −6500 gives 3–5.
		String[] values = param.Split(new char[]{','});
		float cameraMin = float.Parse(values[0])*screenLength-screenHalf;
		float positionX = cameraMin + camera.transform.position.x;
		float velocity = float.Parse(values[1]);
		Vector3 position = new Vector3(positionX, 0, 0);
		
		// Cycles through the 30 pooled flick objects.
		GameObject flick = list_flick[flickCount];
		flick.SetActive(true);
		if(++flickCount >= list_flick.Count){
			flickCount = 0;	
		}
		
		if(velocity < 0){
			flick.transform.position = position;
			flick.transform.rotation = Quaternion.Euler(new Vector3(270, 0, 0));
			
			if(velocity < -7000){
				flick.animation.AddClip(list_clips[UnityEngine.Random.Range(0,3)],"clip");
			}else if(velocity < -6000){
				flick.animation.AddClip(list_clips[UnityEngine.Random.Range(3,6)],"clip");
			}else if(velocity < -5000){
				flick.animation.AddClip(list_clips[UnityEngine.Random.Range(6,9)],"clip");
			}else if(velocity < -4000){
				flick.animation.AddClip(list_clips[UnityEngine.Random.Range(9,12)],"clip");
			}else{
				flick.animation.AddClip(list_clips[UnityEngine.Random.Range(12,15)],"clip");
			}
		} else {
			flick.transform.position = position;
			flick.transform.rotation = Quaternion.Euler(new Vector3(270, 180, 0));
			
			if(velocity > 7000){
				flick.animation.AddClip(list_clips[UnityEngine.Random.Range(0,3)],"clip");
			}else if(velocity > 6000){
				flick.animation.AddClip(list_clips[UnityEngine.Random.Range(3,6)],"clip");
			}else if(velocity > 5000){
				flick.animation.AddClip(list_clips[UnityEngine.Random.Range(6,9)],"clip");
			}else if(velocity > 4000){
				flick.animation.AddClip(list_clips[UnityEngine.Random.Range(9,12)],"clip");
			}else{
				flick.animation.AddClip(list_clips[UnityEngine.Random.Range(12,15)],"clip");
			}
		}
		
		GameObject obj = flick.transform.GetChild(0).gameObject;

        // Older pictures are shifted before the new one joins the list, as in createPicset.
        sinkBoundsOnScreen();
		
		picsOnScreen.Add(obj);
		
		Animation animation = flick.animation;
        animation["clip"].speed = 0.9f;
        attachTexture(obj);
        animation.Play("clip");
	}

	/// <summary>
	/// Every time seconds, loads the image chosen by list_random[nextTex], appends its texture and
	/// scales and drops the oldest entry of each list. This keeps the three lists the same length
	/// and aligned.
	/// </summary>
	private IEnumerator texLoadingLoop(int time)
    {
		while(true)
        {
			yield return new WaitForSeconds(time);

            Texture2D tex = new Texture2D(2, 2);
			int nextRanmdom = GameController.list_random[nextTex];

			tex.LoadImage(GameController.GetBytesFromFile(GameController.address_img[nextRanmdom]));
			
			GameController.texList.Add(tex);
			GameController.texList.RemoveAt(0);
			
			GameController.xScaleTemp.Add(GameController.xScale[nextRanmdom]);
			GameController.xScaleTemp.RemoveAt(0);
			
			GameController.yScaleTemp.Add(GameController.yScale[nextRanmdom]);
			GameController.yScaleTemp.RemoveAt(0);
			
			// When list_random is used up, a new order is requested.
			if(++nextTex >= GameController.list_random.Count){
				GameController.list_random = GameController.getRandomPic(GameController.imageCount,GameController.imageCount);
				nextTex = 0;
			}
			
			// Assets are unloaded every fourth load to free replaced textures.
			if(++loadcounter >= 4)
            {
				Resources.UnloadUnusedAssets();
				loadcounter = 0;
			}
		}
	}
	
	private int loadcounter = 0, nextTex = 0;
	
	/// <summary>
	/// Camera, drop and bounds-shift values shared by the methods above; TILED_USER_IMAGE is the
	/// first changeBg number for user images.
	/// </summary>
	private const float MAX_OFFSET = 7, CAMERA_Z_POSITION = -10, CAMERA_Y_POSITION = 12, DIFFERENCE_Z = 3,
        PORTRAIT = 11.076f, LANDSCAPE = 13.953f, DROP_Z = 0, DROP_Y = 0.5f, COLLASPE_TRIG = 416, SPEED_RATE = 0.00362f,
        TRAVEL_LENGTH = 389, ANIMATE_SPEED = 0.3f, DIFFERENCE_Y = 1.95f, TILED_USER_IMAGE = 24;

	private const int CUSTOM_INDEX = 17, CUSTOM_BACKGROUND = 13, CUSTOM_SKY = 20, CUSTOM_SPACE = 21, CUSTOM_WIND = 22, CUSTOM_CONCENTRATION = 23, TILED_FIX = 5, SLIDING_STATE = 2;

    /// <summary>
    /// Destroys the pooled objects, the weather effect and the background, then this controller.
    /// </summary>
    public void terminatTheme()
    {
        foreach (GameObject obj in list_flick)
        {
            Destroy(obj);
        }

        foreach (GameObject obj in list_dropPic)
        {
            Destroy(obj);
        }

        if (particle != null)
        {
            Destroy(particle);
        }

        resetBGParticle();
        Destroy(bgplane);
        Destroy(bgCamera);
        // Destroying the controller's own object last also stops every coroutine started here.
        Destroy(gameObject);
    }

    /// <summary>
    /// Direction codes for onOffsetChanged, beside SLIDING_STATE.
    /// </summary>
    private const int FRONT = 0, BACK = 1;
}
