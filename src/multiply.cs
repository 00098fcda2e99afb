using UnityEngine;

/// <summary>
/// Settings for cloning objects each frame, with random spread, spin and a limited lifetime.
/// </summary>
public class multiply : MonoBehaviour {
    public int cloneInterval = 2;		// How many multiply is required for each frame
    public float range = 1f;	// Randomizing factor
    public int rotationSpeed = 100;
    public int life = 30; //how long object lives
}
