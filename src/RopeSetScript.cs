/*
 * Logs a fixed message whenever its onEndAnimation method is invoked.
 */
using UnityEngine;

public class RopeSetScript : MonoBehaviour {
	void onEndAnimation() {
		print("ropeset onend animation");
	}
}
