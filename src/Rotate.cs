/*
 * While isEnabled, which SetRotation sets, Update turns the object about the downward axis at
 * speed degrees per second.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {
    public bool isEnabled;
    public float speed = 10;

    // Update is called once per frame
    void Update() {
        if (isEnabled) {
            transform.Rotate(Vector3.down * Time.deltaTime * speed);
        }
    }

    public void SetRotation(bool opt) {
        isEnabled = opt;
    }
}
