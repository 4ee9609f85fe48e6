/*
 * Menu bar HUD shown over the menu screens. It colors the Qg, Shop and Fb tab images to mark
 * HudManager's current screen, slides in and out like the other HUDs, and scrolls a one-line stats
 * ticker built by Statpopup. isOnScreen makes repeated calls cheap: a second Show only recolors
 * the tabs, and Hide does nothing when the bar is already hidden. Tab clicks are ignored while
 * HudManager is animating.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MenuBarHud : Hud {
	private static MenuBarHud _instance;
	private Canvas myCanvas;
	public List<GEAnim> animated;

	public Image QgImg;
	public Image ShopImg;
	public Image FbImg;
	public Color SelectedColor;
	public Color UnSelectedColor;
	private bool isOnScreen;

	public Text statLine;
	private float tweenstart;
	/// <summary>
	/// Seconds for one pass of the stats ticker from right to left.
	/// </summary>
	private float tweenDuration = 20f;
	private Vector3 tweenFrom;
	private Vector3 tweenTo;
	public Font statFont;
	private float statW;
	private bool IsStatTweening = false;
	public static MenuBarHud Instance {
		get { return _instance; }
	}
	
	void Awake()
	{
		if (_instance != null && _instance != this) {
			Destroy (this);
			Destroy (this.gameObject);
			return;
		} else {
			_instance = this;
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		myCanvas = GetComponent<Canvas>();	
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
		if(!isOnScreen)
		{
			return;
		}
		// Stops the ticker so Update no longer moves the label while the bar slides out.
		IsStatTweening = false;
		isOnScreen = false;
		for(int i = 0 ; i <  animated.Count; ++i) 
		{
			animated[i].MoveOut();
		}
		Invoke("hideAfterAnim",ValuesManager.Instance.TransitionDuration);
	}
	
	private void hideAfterAnim()
	{
		myCanvas.enabled = false;
	}
	
	public override void Show()
	{
		myCanvas.enabled = true;
		// A hide still pending would switch the canvas off again.
		CancelInvoke("hideAfterAnim");
		QgImg.color = (HudManager.Instance.current == AllScreens.Qg ? SelectedColor : UnSelectedColor);
		ShopImg.color= (HudManager.Instance.current == AllScreens.Shop ? SelectedColor : UnSelectedColor);
		FbImg.color= (HudManager.Instance.current == AllScreens.Facebook ? SelectedColor : UnSelectedColor);
		if(isOnScreen)
		{
			return;
		}
		IsStatTweening = false;
		// Rebuilds lineStatstr from the current player stats before it is copied to the label.
		Statpopup.Instance.GetOneLineString();
		statLine.text = Statpopup.Instance.lineStatstr;
		// Measuring is deferred by a tenth of a second before the ticker starts; until then
		// IsStatTweening is false and the label stays put.
		Invoke("RepositionStat",0.1f);
		isOnScreen = true;
		for(int i = 0 ; i <  animated.Count; ++i) 
		{
			animated[i].MoveIn();
		}
	}

	private void RepositionStat()
	{
		getTotalStatW ();
		// The label starts half its text width to the right of 0 and ends half to the left. For
		// example, a 2000-unit line scrolls from x = 1000 to x = -1000, with y and z kept.
		tweenFrom = new Vector3 ((statW / 2),statLine.rectTransform.localPosition.y,statLine.rectTransform.localPosition.z);
		tweenTo = new Vector3 (-1f * (statW / 2),statLine.rectTransform.localPosition.y,statLine.rectTransform.localPosition.z);
		statLine.rectTransform.localPosition = tweenFrom;
		tweenstart = Time.time;
		IsStatTweening = true;
	}

	/// <summary>
	/// Sums glyph advances in statFont at the label's font size, so spaces count; characters missing
	/// from the font add their default info advance.
	/// </summary>
	private void getTotalStatW()
	{
		string str = Statpopup.Instance.lineStatstr;
		float totalWidth = 0f;
		for (int i = 0; i < str.Length; ++i)
		{
			CharacterInfo info;
			statFont.GetCharacterInfo(str[i], out info, statLine.fontSize);
			totalWidth += info.advance;
		}
		statW = totalWidth;
	}

	void Update()
	{
		if (myCanvas.enabled && IsStatTweening)
		{
			// t is the fraction of tweenDuration elapsed, and Lerp clamps it to 0..1. Once t
			// reaches 1 the start time is reset, so the next frame jumps back to tweenFrom and the
			// pass repeats.
			float t = (Time.time - tweenstart) / tweenDuration;
			statLine.rectTransform.localPosition = Vector3.Lerp(tweenFrom, tweenTo, t);
			if (t >= 1)
			{
				tweenstart = Time.time;
			}
		}
	}

	public void backClicked()
	{
		if(!HudManager.Instance.Animating)
		{
			HudManager.Instance.Show(AllScreens.Home);		
		}
	}

	public void QGClicked()
	{
		if(!HudManager.Instance.Animating)
		{
			QgImg.color = SelectedColor;
			ShopImg.color= UnSelectedColor;
			FbImg.color=  UnSelectedColor;
			HudManager.Instance.Show(AllScreens.Qg);
		}
	}

	public void ShopClicked()
	{
		if(!HudManager.Instance.Animating)
		{
			QgImg.color = UnSelectedColor;
			ShopImg.color= SelectedColor;
			FbImg.color=  UnSelectedColor;
			HudManager.Instance.Show(AllScreens.Shop);
		}
	}

	public void FacebookClicked()
	{
		if(!HudManager.Instance.Animating)
		{
			QgImg.color = UnSelectedColor;
			ShopImg.color= UnSelectedColor;
			FbImg.color=  SelectedColor;
			HudManager.Instance.Show(AllScreens.Facebook);
		}
	}

	public void PlayClicked()
	{
		SurchauffeBar.Instance.touchedSomething = true;
		HudManager.Instance.Show(AllScreens.Ingame);
		Player.Instance.Reset();
	}
}
