using UnityEngine;

/// <summary>
/// Drifts its photo gently about an origin, its position at Start: every few seconds it heads for
/// a new random point near the origin.
/// </summary>
public class RandomMovement : MonoBehaviour {
	private const float RANGE = 0.1f, INTERVAL = 3f;

	private Vector3 origin, offset;
	private float timer;
	private bool stopped;

	void Start() {
		origin = transform.position;
	}

	void Update() {
		if (stopped) return;
		if ((timer -= Time.deltaTime) <= 0) {
			timer = INTERVAL;
			offset = new Vector3(Random.Range(-RANGE, RANGE), Random.Range(-RANGE, RANGE), 0);
		}
		transform.position = Vector3.Lerp(transform.position, origin + offset, Time.deltaTime);
	}

	// Holds the photo still until it gets a new origin.
	public void stop() {
		stopped = true;
	}

	public void setOrigin(Vector3 position) {
		origin = position;
		stopped = false;
	}
}
