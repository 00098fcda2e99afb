/*
 * Loads a collage prefab from Resources, moves it to (10,10,10), and prints its first child's
 * position through three references to that child. Every 4 seconds, if no clip is playing, it
 * plays VER3_ANI at double speed with blank queued after it.
 */
using UnityEngine;
using System.Collections;

public class TestGameObject : MonoBehaviour {

	private Animation ani;
	private GameObject collage;

	/// <summary>
	/// Both fields refer to the same child, so the three prints show the same position.
	/// </summary>
	struct camAndTarget{
			public GameObject gameobj;
			public Transform transform;
	};

	void Start () {
		collage = (GameObject)(Instantiate(Resources.Load("photoCollege_ver3_set1")));
		ani = collage.animation;
		camAndTarget cam;
		cam.gameobj = collage.transform.GetChild(0).gameObject;
		cam.transform = collage.transform.GetChild(0);

		collage.transform.position = new Vector3( 10,10,10);
		print( "collage position" + collage.transform.GetChild(0).position );
		print( "struct gameobj" + cam.gameobj.transform.position );
		print( "struct transform" + cam.transform.transform.position );

		     
		StartCoroutine( repeat( 4 ) );   


			
	
	}

	IEnumerator repeat( int sec ){

		while( true ){
			yield return new WaitForSeconds( sec );
			// isPlaying is also true while the queued clip plays, so a replay waits for both clips
			// to finish.
			if( !ani.isPlaying ){
				ani["VER3_ANI"].speed = 2;
				ani.Play("VER3_ANI");
				ani.PlayQueued("blank");
			}
		}
	}
}
