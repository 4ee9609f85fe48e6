/*
 * Abstract screen with Show and Hide that each HUD overrides, plus an ads flag.
 */
using UnityEngine;

public abstract class Hud : MonoBehaviour {

	public bool HasAds;

	public abstract void Show();
	
	public abstract void Hide();
}
