/*
 * Runs the slideshow scene. Start places the camera, spawns two picture planes from planePrefab,
 * and links them so each one points to the other. It also applies the particle effect and slide
 * time chosen in GameController: 4 s plus 0.21 s per flg_time step, so 0 gives 4 s and 9 gives
 * 5.89 s. Every fixed step eases the camera toward cameraDest, which is cOffset scaled by bound. A
 * new screen width or a new pictureXYRatio therefore moves the camera target. terminatTheme
 * destroys both planes, the particle object and this object.
 */
using UnityEngine;
using System.Collections;

public class SlideShowController : MonoBehaviour {
	public GameObject planePrefab;	// Reference by textLoader
	private GameObject particle;

	private Texture2D texture1 , texture2;

	private int currentScreenWidth;
	/// <summary>
	/// Camera travel limit: cameraDest stays within plus or minus bound while cOffset is between 0
	/// and 1.
	/// </summary>
	private float bound;
	private float cameraDest;
	/// <summary>
	/// Last offset used, kept so a recomputed bound can reapply the same relative position.
	/// </summary>
	private float cOffset;

	// 每一張圖片切換的停留時間
	public static float changeTime = 4f;

    

    // 相機跟著planes跑的速度
	private float camSpeed = 0.1f;

	private Camera mCamera;

	// 一次只會在Screen裡面放兩個picture plane，該變數紀錄目前在畫面的plane
	private GameObject[] list_plane;

	private UnityThreading.ActionThread myThread;

	// 圖片的長寬比
	private float pictureXYRatio = 1;



	// Use this for initialization
	void Start () {
		// Camera sits at z=8, turned 180 degrees about Y so it faces toward negative z.
		mCamera = Camera.mainCamera;
		mCamera.transform.position = new Vector3(0, 0, 8);
		mCamera.transform.rotation = Quaternion.Euler(new Vector3(0,180,0));
		mCamera.clearFlags = CameraClearFlags.SolidColor;

		// 以 coroutine 建立 picture planes 並開始播放
		StartCoroutine(this.initSlideShow());

		// Render special effect if they are set on the GameController
		if( GameController.flg_particle <= 3 ){
			// Only flags up to 3 call this; a larger value leaves the scene without a particle
			// object.
			addParticleEffect( GameController.flg_particle, 
								GameController.flg_particleOption );
		}

		// 2014/04/19 GameController.flg_time介於0~9
		SlideShowController.changeTime = GameController.flg_time*21*0.01f + 4;
		GameController.texCounter = 0;
	}

	// 動態維持並運鏡，平滑地移動Camera到適當的位置
	void FixedUpdate(){
		// currentScreenWidth starts at 0, so the first fixed step computes bound and target; after
		// that, only a width change does.
		if( currentScreenWidth != Screen.width )
			resetBoundAndCamera();
		// Each fixed step covers 10% of the remaining distance; for example, moving from 0 toward
		// 2 gives 0.2, then 0.38.
		mCamera.transform.position = Vector3.Lerp(mCamera.transform.position, new Vector3(cameraDest, 0, 8) , camSpeed);
	}

	/**
	 * 2014/04/22 - 當收到要播放新的Theme的時候，重置SlideShowContoller
	 * 1. 刪除2個 Picture Planes
	 * 2. 刪除Camera後面特效
	 * 3. 刪除本物件
	 */
	public void terminatTheme(){
		foreach( GameObject p in list_plane )
			Destroy( p );
		
		if( particle != null )
			Destroy( particle );

		Destroy( this.gameObject );
	}

	// 建立兩個 picture plane 並開始播放
	private IEnumerator initSlideShow(){
		// 建立 planePrefab 的instance 給到PicturePlane a, b
		list_plane = new GameObject[2] { (GameObject)Instantiate(planePrefab), 
										(GameObject)Instantiate(planePrefab)};
		
		// 等待一個 frame 後繼續
        yield return list_plane;
        
		// 將 list_plane.textureLoader 指到兩個textureLoader Script上
        textureLoader script0 = list_plane[0].GetComponent<textureLoader>();
        textureLoader script1 = list_plane[1].GetComponent<textureLoader>();
		
		// 互連兩個textureLoader
		script0.nextPic = script1;
        // The mutual links form a two-element cycle, so playback can alternate between the planes.
        script1.nextPic = script0;

		// 使 list_plane[0] 可見
		list_plane[0].SetActive(true);
		
		// 呼叫 list_plane[0] 的 startAnimation
		script0.startAnimation();
	}

	// type - 0:雨, 1:雪, 2:飄葉, 3:花
	// property - 粒子數量
	public void addParticleEffect(int type , int property){
		// 避免換Particle type時重疊
		if( particle != null )
			Destroy( particle );
		
		// type check
		if( type == 1 ){
			// Property 0 and 1 select fixed rates, and any other value falls to the highest tier.
			// A type outside 0 to 3 only removes the previous effect.
			particle = (GameObject)Instantiate(Resources.Load("SnowParticle"));
			ParticleEmitter emitter = particle.GetComponent<ParticleEmitter>();
			if( property == 0 ){
				emitter.minEmission = 5;
				emitter.maxEmission = 5;
			}else if( property == 1 ){
				emitter.minEmission = 10;
				emitter.maxEmission = 10;
			}else{
				emitter.minEmission = 20;
				emitter.maxEmission = 20;
			}
		}else if( type == 0 ){
			// Rain sets only maxEmission, so minEmission keeps the prefab's value.
			particle = (GameObject)Instantiate(Resources.Load("RainParticle"));
			ParticleEmitter emitter = particle.GetComponent<ParticleEmitter>();
			if( property == 0 ){
				emitter.maxEmission = 50;
			}else if( property == 1 ){
				emitter.maxEmission = 100;
			}else{
				emitter.maxEmission = 500;
			}
		}else if( type == 2 ){
			particle = (GameObject)Instantiate(Resources.Load("LeaveParticle"));
			ParticleEmitter emitter = particle.GetComponent<ParticleEmitter>();
			if( property == 0 ){
				emitter.minEmission = 1;
				emitter.maxEmission = 15;
			}else if( property == 1 ){
				emitter.minEmission = 10;
				emitter.maxEmission = 18;
			}else{
				emitter.minEmission = 15;
				emitter.maxEmission = 25;
			}
		}else if( type == 3 ){
			particle = (GameObject)Instantiate(Resources.Load("FlowerParticle"));
			ParticleEmitter emitter = particle.GetComponent<ParticleEmitter>();
			if( property == 0 ){
				emitter.minEmission = 5;
				emitter.maxEmission = 5;
			}else if( property == 1 ){
				emitter.minEmission = 10;
				emitter.maxEmission = 10;
			}else{
				emitter.minEmission = 15;
				emitter.maxEmission = 15;
			}
		}
	}
	
	private void calculateBounds(){
		// With pictureXYRatio 1 the last term drops out. A wider screen lowers bound, and a wider
		// picture raises it.
		bound = 5.7791f - Screen.width / (float)Screen.height * 5.7449f + (pictureXYRatio-1) * 5.641294f; 
	}
	
	private void resetBoundAndCamera(){
		currentScreenWidth = Screen.width;
		calculateBounds();
		resetCameraPosition(cOffset);
	}
	
	private void resetCameraPosition(float position){
		cOffset = position;
		// Offset 0 gives -bound, 0.5 gives 0, and 1 gives +bound.
		cameraDest = (position - 0.5f)*2 * bound;
	}
	
	private void resetCameraPosition(string position){
		// float.Parse follows the current culture and throws FormatException on non-numeric text.
		cOffset = float.Parse(position);
		cameraDest = (cOffset - 0.5f)*2 * bound;
	}

	private void updatePictureRatio(float ratio){
		// cOffset is kept, so the camera holds its relative place under the new bound.
		pictureXYRatio = ratio;
		resetBoundAndCamera();
		resetCameraPosition(cOffset);
	}
}
