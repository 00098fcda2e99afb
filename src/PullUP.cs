using UnityEngine;

/// <summary>
/// Lifts its rope set up out of view within the three seconds that pullClearRope blocks drops,
/// then hides it and removes itself.
/// </summary>
public class PullUP : MonoBehaviour {
	private const float SPEED = 10f, DURATION = 2f;

	private float timecount;

	void Update() {
		transform.position += Vector3.up * SPEED * Time.deltaTime;
		if ((timecount += Time.deltaTime) < DURATION) return;
		Destroy(this);
		gameObject.SetActive(false);
	}
}
