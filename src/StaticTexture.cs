/*
 * Shows _image on a quad whose corners are the render camera's viewport corners at depth 10, drawn
 * with a new Unlit/Transparent material. Awake builds it only when an image is set. In the editor,
 * Update calls BuildImage every frame; a running player never calls it from Update. BuildImage has
 * three paths. It does a full build when there is no MeshFilter. In the editor it rebuilds the
 * mesh and material when the shown texture differs from _image. Otherwise it only swaps the
 * material when the texture differs.
 */
using UnityEngine;

// 在非執行時的環境下看到該物件上的texture，並鎖在reendered camera上
// 否則會因為render camera 與render tex不同而出現diplay不正常的情況
[ExecuteInEditMode()]
public class StaticTexture : MonoBehaviour {
	[SerializeField]
	private Texture2D _image;
	[SerializeField]
	private Camera renderCamera;
	
	private Mesh mesh;
	
	private void Awake(){
		if( _image )
			BuildImage();
	}
	
	void Update() {
		// Application.isEditor is also true in play mode inside the editor, so rebuilding happens
		// there too.
		if( Application.isEditor )
			BuildImage();
	}
	
	void BuildImage() {
		// 如果物件上還沒有MeshFilter，就build好plane與texture
		if( !gameObject.GetComponent<MeshFilter>() ) {
			if( !renderCamera ){
				// Camera.main is used when no render camera is assigned.
				renderCamera = Camera.main;
				}
			mesh = new Mesh();
			
			var verts = new Vector3[4];
			// Vertices are fixed world points taken from the camera at build time, so later camera
			// moves do not follow.
			verts[0] = renderCamera.ViewportToWorldPoint( new Vector3( 0, 0, 10 ) );
			verts[1] = renderCamera.ViewportToWorldPoint( new Vector3( 0, 1, 10 ) );
			verts[2] = renderCamera.ViewportToWorldPoint( new Vector3( 1, 1, 10 ) );
			verts[3] = renderCamera.ViewportToWorldPoint( new Vector3( 1, 0, 10 ) );
			mesh.vertices = verts;
			
			var uvs = new Vector2[4];
			uvs[0] = new Vector2( 0, 0 );
			uvs[1] = new Vector2( 0, 1 );
			uvs[2] = new Vector2( 1, 1 );
			uvs[3] = new Vector2( 1, 0 );
			mesh.uv = uvs;
			
			// Triangles 0-1-2 and 0-2-3 split the quad, and the UVs stretch the whole texture over
			// it.
			var indices = new int[6];
			indices[0] = 0;
			indices[1] = 1;
			indices[2] = 2;
			indices[3] = 0;
			indices[4] = 2;
			indices[5] = 3;
			mesh.triangles = indices;
			
			var shader = Shader.Find( "Unlit/Transparent" );
			Material material = new Material( shader );
			gameObject.AddComponent<MeshFilter>();
			gameObject.GetComponent<MeshFilter>().mesh = mesh;
			if( !gameObject.GetComponent<MeshRenderer>() ) {
				gameObject.AddComponent<MeshRenderer>();
			}

			// Outside the editor, assigning material gives this renderer its own instance; the
			// editor path sets sharedMaterial instead.
			if( Application.isEditor ){
				gameObject.GetComponent<MeshRenderer>().sharedMaterial = material;
			}else{
				gameObject.GetComponent<MeshRenderer>().material = material;
			}
			
			material.mainTexture = _image;
			// Unloads assets nothing references any more, so replaced meshes and materials can be
			// freed.
			Resources.UnloadUnusedAssets();

		}else if( Application.isEditor ){
			if( gameObject.GetComponent<MeshRenderer>().sharedMaterial.mainTexture != _image ){
				// build new mesh
				mesh = new Mesh();
				// new vertices
				if( !renderCamera ){
					renderCamera = Camera.main;
					}
				var verts = new Vector3[4];
				verts[0] = renderCamera.ViewportToWorldPoint( new Vector3( 0, 0, 10 ) );
				verts[1] = renderCamera.ViewportToWorldPoint( new Vector3( 0, 1, 10 ) );
				verts[2] = renderCamera.ViewportToWorldPoint( new Vector3( 1, 1, 10 ) );
				verts[3] = renderCamera.ViewportToWorldPoint( new Vector3( 1, 0, 10 ) );
				mesh.vertices = verts;
				// new uvs
				var uvs = new Vector2[4];
				uvs[0] = new Vector2( 0, 0 );
				uvs[1] = new Vector2( 0, 1 );
				uvs[2] = new Vector2( 1, 1 );
				uvs[3] = new Vector2( 1, 0 );
				mesh.uv = uvs;
				// new indices
				var indices = new int[6];
				indices[0] = 0;
				indices[1] = 1;
				indices[2] = 2;
				indices[3] = 0;
				indices[4] = 2;
				indices[5] = 3;
				mesh.triangles = indices;
				
				// set meshfileter's mesh to new mesh
				gameObject.GetComponent<MeshFilter>().mesh = mesh;
				
				// set and refresh material and texture
				var shader = Shader.Find( "Unlit/Transparent" );
				Material material = new Material( shader );
				gameObject.GetComponent<MeshRenderer>().sharedMaterial = material;
				material.mainTexture = _image;
				Resources.UnloadUnusedAssets();
			}
		}else{
			// In a player this branch is reached only from Awake on an object that already has a
			// MeshFilter.
			if( gameObject.GetComponent<MeshRenderer>().material.mainTexture != _image ){
				// set and refresh material and texture
				var shader = Shader.Find( "Unlit/Transparent" );
				Material material = new Material( shader );
				gameObject.GetComponent<MeshRenderer>().material = material;
				material.mainTexture = _image;
				Resources.UnloadUnusedAssets();
			}
		}
	}
}
