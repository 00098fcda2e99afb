/*
 * At startup, builds a translate-and-scale matrix from x and y and passes it to the renderer's
 * material as _Matrix0.
 */
using UnityEngine;

public class RotateMaterial : MonoBehaviour {

	public Material Material2SetMatrix;
	public float x =2,y =2.5f;
	void Start () {
		print(Vector3.one);
		Matrix4x4 matrix =  Matrix4x4.TRS(new Vector3(1,y/x*0.5f -0.5f,0), Quaternion.Euler(0,0,0),new Vector3(1,x/y,1));
		print(matrix.m01 +""+ matrix.m13);
		gameObject.renderer.material.SetMatrix("_Matrix0",matrix);
	}
}
