using UnityEngine;

/**
 * This script will cache the collage controller script to 
 * enable it to enable animation chaining
 * */
class CollageSetScript : MonoBehaviour {

	private GameObject go;
	
	private void onEndAnimation(){

		// Finds the controller by its clone name, so it must be instantiated from a prefab named
		// CollageController.
		go = GameObject.Find("CollageController(Clone)");

		if (go != null) {
			go.SendMessage("onEndAnimation");
		}
		
	}
}
