/*
 * Quit screen that slides its animated parts in on Show and out on Hide, disabling its canvas once
 * the move-out time has passed. Yes quits the application, and no shows the Home screen.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Quit screen: yes quits the application, no goes back to Home.
/// </summary>
public class QuitHud : Hud {
	private Canvas myCanvas;
	public List<GEAnim> animated;

	void Start ()
	{
		myCanvas = GetComponent<Canvas>();
		// Every move is set to TransitionDuration with no delay, so the moves match Hide's delayed
		// canvas disable.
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
		// The canvas stays enabled until the move-out has played.
		Invoke("hideAfterAnim",ValuesManager.Instance.TransitionDuration);
	}

	private void hideAfterAnim()
	{
		myCanvas.enabled = false;
	}

	public override void Show()
	{
		myCanvas.enabled = true;
		for(int i = 0 ; i <  animated.Count; ++i)
		{
			animated[i].MoveIn();
		}
	}

	public void YesClicked()
	{
		Application.Quit();
	}

	public void NoClicked()
	{
		HudManager.Instance.Show(AllScreens.Home);
	}
}
