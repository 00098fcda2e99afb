using UnityEngine;

/// <summary>
/// Fades its photo's material out in a second, then hides the photo, gives the material back its
/// full alpha and removes itself, so the photo shows whole when it is shown again.
/// </summary>
public class FadeAwayV3 : MonoBehaviour {
	private Material material;

	void Start() {
		material = renderer.material;
	}

	void Update() {
		Color c = material.color;
		c.a -= Time.deltaTime;
		if (c.a > 0) {
			material.color = c;
			return;
		}
		c.a = 1;
		material.color = c;
		Destroy(this);
		hide();
	}

	protected virtual void hide() {
		gameObject.SetActive(false);
	}
}
