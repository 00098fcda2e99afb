/*
 * Scrolls the _xoffset of the first five child materials, each at a smaller fraction of one timer:
 * 1, 0.5, 0.2, 0.1 and 0.05.
 */
using UnityEngine;
using System.Collections.Generic;

public class Testscrolling : MonoBehaviour {

	List<Material> bg_material;
	float timecount = 0;
	void Start () {
		bg_material = new List<Material>(5);
		for( int i=0; i<transform.childCount; i++ ){
			// Needs at least five children, or the indexing in FixedUpdate fails.
			bg_material.Add( transform.GetChild(i).renderer.material );
		}
			
	}

	void FixedUpdate(){

		
			timecount = timecount+ Time.deltaTime * 0.5f;
			setTextureUV( timecount, bg_material[0] );
			setTextureUV( timecount*0.5f, bg_material[1] );
			setTextureUV( timecount*0.2f, bg_material[2]);
			setTextureUV( timecount*0.1f, bg_material[3]);
			setTextureUV( timecount*0.05f, bg_material[4]);
	}

	void setTextureUV( float x , Material material ){
		material.SetFloat("_xoffset", x);
	}
}
