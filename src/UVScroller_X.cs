/*
 * Scrolls the material's _xoffset at 0.05 per second and its _yoffset at half that rate.
 */
using UnityEngine;

public class UVScroller_X : MonoBehaviour {

	float timecount = 0;
	Material material;
	// Use this for initialization
	void Start () {
		material = renderer.material;
	}
	
	void FixedUpdate () {
		timecount = timecount+ Time.deltaTime * 0.05f;
		material.SetFloat("_xoffset", timecount);
		material.SetFloat("_yoffset", timecount * 0.5f ); 
	}
}
