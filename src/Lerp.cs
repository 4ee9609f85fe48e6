using UnityEngine;

/// <summary>
/// Easing curve asset that Pan reads over 0..1.
/// </summary>
public class Lerp : ScriptableObject {
	public AnimationCurve curve;
}
