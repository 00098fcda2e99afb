using UnityEngine;

public class UVScroller : MonoBehaviour {

	float timecount = 0;
	Material material ;
	// Use this for initialization
	void Start () {
		// renderer.material yields this object's own instance, so shared users don't scroll.
		material = renderer.material;

	}
	
	// Update is called once per frame
	void Update () {
		// Offset grows 0.15 per second and is never wrapped.
		timecount = timecount+ Time.deltaTime * 0.15f;
		material.SetFloat("_xoffset", timecount);
	}

	void setTextureUV( float x , Material material ){
		material.SetFloat("_xoffset", x);
	}
}
