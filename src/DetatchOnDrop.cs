using UnityEngine;

/**
 * Attach this to object frame.
 * */
public class DetatchOnDrop : MonoBehaviour
{
	
	public DetatchOnDrop ()
	{
	}
	
	void Start(){
		
	}
	
	void FixedUpdate(){
	}
}
