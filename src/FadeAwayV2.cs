using UnityEngine;

/// <summary>
/// Fades a dropped picture out like FadeAwayV3, then hides its drop set (its parent), so the pool can
/// use the set again.
/// </summary>
public class FadeAwayV2 : FadeAwayV3 {
	protected override void hide() {
		transform.parent.gameObject.SetActive(false);
	}
}
