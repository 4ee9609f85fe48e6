/*
 * Pause screen HUD. Show lowers the volume, slides its elements in and records the pause start
 * time. Hide slides them out and, when the canvas turns off, stores the pause length in
 * lastPauseDuration. Resume, Home and Retry undo the volume drop and drive the player,
 * SurchauffeBar and sound bank. The sliders and pro-HUD buttons change settings and mirror each
 * change onto SettingsHud's matching controls.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class PauseHud : Hud {
	private static PauseHud _instance;
	private Canvas myCanvas;
	public List<GEAnim> animated;
	public Slider SoundSlider;
	public Slider OpacitySlider;
	public Image proHudYesImg;
	public Image proHudNoImg;
	

	public static PauseHud Instance {
		get { return _instance; }
	}

	private float pauseStart;
	/// <summary>
	/// Stays -1 until the first pause has been hidden. After that it holds the seconds from Show to
	/// the end of the hide animation, so it includes the slide-out time.
	/// </summary>
	public float lastPauseDuration = -1f;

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

		// Saved settings default to 1 when the key is missing.
		float volume = PlayerPrefs.GetFloat("MaxSoundLevel", 1f);
		float opacity = PlayerPrefs.GetFloat("gameHudOpacity", 1f);
		OpacitySlider.value = opacity;
		SoundSlider.value = volume;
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
		Invoke("hideAfterAnim",ValuesManager.Instance.TransitionDuration);
	}
	
	private void hideAfterAnim()
	{
 		lastPauseDuration = Time.time - pauseStart;
		myCanvas.enabled = false;
	}

	public override void Show()
	{
		PluginScript.Instance.track("menu/Pause");
		SoundManager.ins.DropVolumeForPause();
		myCanvas.enabled = true;
		for(int i = 0 ; i <  animated.Count; ++i)
		{
				animated[i].MoveIn();
		}


		pauseStart = Time.time;
	}


	public void ResumeClicked()
	{
		SoundManager.ins.UnDropVolumeAfterPause();
		SurchauffeBar.Instance.touchedSomething = true;
		SurchauffeBar.Instance.UnPause();
		Player.Instance.UnPause();
	}

	public void HomeClicked()
	{
		Player.Instance.EndGame();
		SoundManager.ins.UnDropVolumeAfterPause();
		SoundManager.ins.SetGameMusicState(-1,true);
		Player.Instance.SetGameColorState(0,true);
		SoundBank.Instance.StopGame();
		SoundBank.Instance.PlayMenu();
		HudManager.Instance.Show(AllScreens.Home);
	}

	/// <summary>
	/// Same teardown as HomeClicked, but the player is unpaused and reset and the in-game screen is
	/// shown, instead of starting the menu music and showing the home screen.
	/// </summary>
	public void RetryClicked()
	{
		Player.Instance.EndGame();
		SoundManager.ins.UnDropVolumeAfterPause();
		SoundManager.ins.SetGameMusicState(-1,true);
		Player.Instance.SetGameColorState(0,true);
		SurchauffeBar.Instance.touchedSomething = true;
		Player.Instance.IsPaused = false;
		Player.Instance.UnPause();
		SoundBank.Instance.StopGame();
		Player.Instance.Reset();
		HudManager.Instance.Show(AllScreens.Ingame);
	}

	public void SoundSliderChanged()
	{
		SoundManager.ins.UpdateVolumeMax(SoundSlider.value);
		// Mirroring the value keeps the settings screen's slider in step with this one.
		SettingsHud.Instance.SoundSlider.value = SoundSlider.value;
	}

	public void OpacitySliderChanged()
	{
		// Both in-game HUD variants get the opacity, whichever one is in use.
		GameHud.Instance.SetOpacity (OpacitySlider.value);
		GameProHud.Instance.SetOpacity(OpacitySlider.value);
		SettingsHud.Instance.OpacitySlider.value = OpacitySlider.value;
	}
	public void HudProYesClicked()
	{
		// The flag goes into a stored preference. Both this HUD's and SettingsHud's yes/no images
		// are then recolored using SettingsHud's Selected and Unselected colors.
		HudManager.Instance.useProHud.val = true;
		proHudNoImg.color = SettingsHud.Instance.Unselected;
		proHudYesImg.color = SettingsHud.Instance.Selected;
		SettingsHud.Instance.proHudNoImg.color = SettingsHud.Instance.Unselected;
		SettingsHud.Instance.proHudYesImg.color = SettingsHud.Instance.Selected;
		
	}
	
	public void HudProNoClicked()
	{
		HudManager.Instance.useProHud.val = false;
		proHudNoImg.color = SettingsHud.Instance.Selected;
		proHudYesImg.color = SettingsHud.Instance.Unselected;
		SettingsHud.Instance.proHudNoImg.color = SettingsHud.Instance.Selected;
		SettingsHud.Instance.proHudYesImg.color = SettingsHud.Instance.Unselected;
	}
}
