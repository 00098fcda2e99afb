/// <summary>
/// Easing for the drop theme's camera sweep.
/// </summary>
public class Helper {
	/// <summary>
	/// A cubic ease in and out from b to b + c over d at time t; with rewind the same way back, from
	/// b + c to b.
	/// </summary>
	public static float easeCubic(float t, float b, float c, float d, bool rewind) {
		if (rewind) t = d - t;
		t /= d / 2;
		if (t < 1) return c / 2 * t * t * t + b;
		t -= 2;
		return c / 2 * (t * t * t + 2) + b;
	}
}
