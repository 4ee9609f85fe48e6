using UnityEngine;

/// <summary>
/// Owns the AudioPlayerEx pool and the volume ceiling it shares with SoundEventManager, the round's
/// Musics layers and the menu clips.
/// </summary>
public class SoundManager : MonoBehaviour {

	private static SoundManager _instance;
	public static SoundManager ins { get { return _instance; } }

	public RefAudioClip menuBack;
	public RefAudioClip nextScreen;
	public RefAudioClip popupOpen;
	public RefAudioClip popupClose;

	/// <summary>
	/// Seconds a layer takes to fade in or out when the state changes without immediate.
	/// </summary>
	public float musicFade = 1f;

	/// <summary>
	/// The ceiling while paused, as a share of the saved one.
	/// </summary>
	public float pauseDrop = 0.3f;

	/// <summary>
	/// State n makes layers 0 to n heard. music_highdrum1 comes first: StartUnMute syncs the
	/// other layers to its source.
	/// </summary>
	private Music[] layers = { Musics.music_highdrum1, Musics.music_slowdrum1, Musics.music_slowbass1,
		Musics.music_slowdrum2, Musics.music_highbass1, Musics.music_percus, Musics.music_combo4 };

	private float level;
	private bool dropped;

	public float MaxSoundLevel {
		get { return dropped ? level * pauseDrop : level; }
	}

	void Awake() {
		if (_instance != null && _instance != this) {
			Destroy(this);
			return;
		}
		_instance = this;
		level = PlayerPrefs.GetFloat("MaxSoundLevel", 1f);
		AudioPlayerEx.Initialize(gameObject);
	}

	void FixedUpdate() {
		AudioPlayerEx.FixedUpdate();
	}

	public void UpdateVolumeMax(float v) {
		float old = MaxSoundLevel;
		level = v;
		PlayerPrefs.SetFloat("MaxSoundLevel", v);
		AudioPlayerEx.SetMaxVolume(MaxSoundLevel, old);
		SoundEventManager.I.SetMaxVolume(MaxSoundLevel);
	}

	public void DropVolumeForPause() {
		setDropped(true);
	}

	public void UnDropVolumeAfterPause() {
		setDropped(false);
	}

	void setDropped(bool d) {
		if (dropped == d)
			return;
		float old = MaxSoundLevel;
		dropped = d;
		AudioPlayerEx.SetMaxVolume(MaxSoundLevel, old);
		SoundEventManager.I.SetMaxVolume(MaxSoundLevel);
	}

	/// <summary>
	/// -1 silences every layer. Layers keep playing silent so they stay in step.
	/// </summary>
	public void SetGameMusicState(int state, bool immediate) {
		for (int i = 0; i < layers.Length; i++) {
			Music m = layers[i];
			bool on = i <= state;
			bool fresh = m.ac == null;
			if (fresh) {
				if (state < 0)
					continue;
				m.Play(0);
				if (m.ac == null)
					continue;
			}
			if (immediate || (fresh && !on)) {
				// Setting muted first makes the Start call below go through even mid-fade.
				m.muted = on;
				if (on)
					m.StartUnMute(0);
				else
					m.StartMute(0);
				m.ac.volume = on ? Mathf.Min(1f, MaxSoundLevel) : 0f;
			} else if (on) {
				m.StartUnMute(musicFade);
			} else {
				m.StartMute(musicFade);
			}
		}
	}

	public void PlayMenuBack() {
		SoundEventManager.I.Play(menuBack);
	}

	public void PlayNextScreen() {
		SoundEventManager.I.Play(nextScreen);
	}

	public void PlayPopupOpen() {
		SoundEventManager.I.Play(popupOpen);
	}

	public void PlayPopupClose() {
		SoundEventManager.I.Play(popupClose);
	}
}
