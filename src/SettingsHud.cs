/*
 * Settings screen that slides in and out like the other screens and applies volume, HUD opacity
 * and the pro-HUD choice. Each change is pushed at once to the systems that use it and copied onto
 * the matching PauseHud widget, so the two screens stay in step. The sliders start from the values
 * saved under "gameHudOpacity" and "MaxSoundLevel", defaulting to 1.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Settings screen singleton: volume, HUD opacity and pro-HUD choice, each mirrored into the pause
/// screen.
/// </summary>
public class SettingsHud : Hud {
	private static SettingsHud _instance;
	private Canvas myCanvas;
	public List<GEAnim> animated;
	public Slider SoundSlider;
	public Slider OpacitySlider;
	public Image proHudYesImg;
	public Image proHudNoImg;
	public Color Selected;
	public Color Unselected;

	public static SettingsHud Instance {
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
		// Both sliders start from the saved values, or 1 when nothing is saved.
		OpacitySlider.value = PlayerPrefs.GetFloat("gameHudOpacity", 1f);
		SoundSlider.value = PlayerPrefs.GetFloat("MaxSoundLevel", 1f);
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

	public void SoundSliderChanged()
	{
		SoundManager.ins.UpdateVolumeMax(SoundSlider.value);
		// Copies the value onto the pause screen's slider so it shows the same level.
		PauseHud.Instance.SoundSlider.value = SoundSlider.value;
	}

	public void OpacitySliderChanged()
	{
		// Opacity is applied to both game HUDs, whichever one is in use.
		GameHud.Instance.SetOpacity(OpacitySlider.value);
		GameProHud.Instance.SetOpacity(OpacitySlider.value);
		PauseHud.Instance.OpacitySlider.value = OpacitySlider.value;
	}

	public void HudProYesClicked()
	{
		// The preference setter saves and calls onchange only when the choice actually changes,
		// but the colours below are set every time.
		HudManager.Instance.useProHud.val = true;
		proHudNoImg.color = Unselected;
		proHudYesImg.color = Selected;
		// The pause screen's yes and no images get the same colours as this screen's.
		PauseHud.Instance.proHudNoImg.color = Unselected;
		PauseHud.Instance.proHudYesImg.color = Selected;
	}

	public void HudProNoClicked()
	{
		HudManager.Instance.useProHud.val = false;
		proHudNoImg.color = Selected;
		proHudYesImg.color = Unselected;
		PauseHud.Instance.proHudNoImg.color = Selected;
		PauseHud.Instance.proHudYesImg.color = Unselected;
	}
}
