/*
 * Continue screen that slides its animated parts in on Show and out on Hide, disabling its canvas
 * once the move-out time has passed; skipping opens the GoodJob screen.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Continue screen singleton; skipping goes on to the results.
/// </summary>
public class ContinueHud : Hud {
	private static ContinueHud _instance;
	private Canvas myCanvas;
	public List<GEAnim> animated;

	public static ContinueHud Instance {
		get { return _instance; }
	}

	void Awake()
	{
		// The first instance stays; any later duplicate destroys both itself and its GameObject.
		if (_instance != null && _instance != this) {
			Destroy (this);
			Destroy (this.gameObject);
			return;
		} else {
			_instance = this;
		}
	}

	void Start ()
	{
		myCanvas = GetComponent<Canvas>();
		// Every move is set to TransitionDuration with no delay, so the moves end just as Hide's
		// delayed canvas disable runs.
		for(int i = 0 ; i < animated.Count; ++i)
		{
			animated[i].m_MoveIn.Time = ValuesManager.Instance.TransitionDuration;
			animated[i].m_MoveIn.Delay = 0;
			animated[i].m_MoveOut.Time = ValuesManager.Instance.TransitionDuration;
			animated[i].m_MoveOut.Delay = 0;
		}
	}

	public override void Hide()
	{
		for(int i = 0 ; i <  animated.Count; ++i)
		{
			animated[i].MoveOut();
		}
		// The canvas stays enabled until the move-out has played, then hideAfterAnim turns it off.
		Invoke("hideAfterAnim",ValuesManager.Instance.TransitionDuration);
	}

	private void hideAfterAnim()
	{
		myCanvas.enabled = false;
	}

	public override void Show()
	{
		// The canvas is enabled before the moves start so they are visible.
		myCanvas.enabled = true;
		for(int i = 0 ; i <  animated.Count; ++i)
		{
			animated[i].MoveIn();
		}
	}

	public void SkipClicked()
	{
		HudManager.Instance.Show(AllScreens.GoodJob);
	}
}
