/*
 * Central sound player for menu and gameplay: one scene instance holds the clips and forwards play
 * and loop requests to SoundEventManager.I. Entering a game starts five music loops, with three of
 * them muted and raised to full volume at 8 and 16 seconds. The combo methods stop whichever base
 * loops are playing, record them in flags and layer combo loops on top. LeaveCombo restarts the
 * recorded loops and clears every combo flag, so each combo should end with LeaveCombo.
 */
using UnityEngine;

public class SoundBank : MonoBehaviour {

	/// <summary>
	/// Set by the first Awake; later copies destroy themselves, so Instance returns the first one
	/// that woke, or null before any Awake.
	/// </summary>
	static SoundBank instance;

	//Music clip
	public RefAudioClip music_highbass1;
	public RefAudioClip music_Highdrum1;
	public RefAudioClip music_percus;
	public RefAudioClip music_slowBass1;
	public RefAudioClip music_slowDrum1;
	public RefAudioClip music_slowDrum2;
	public RefAudioClip destroyTarget;
	public RefAudioClip destroyTargetCombo1;
	public RefAudioClip destroyTargetCombo2;
	public RefAudioClip destroyTargetCombo3;
	public RefAudioClip destroyTargetCombo4;
	public RefAudioClip destroyTargetCombo5;
	public RefAudioClip destroyTargetCombo6;
	public RefAudioClip malus_surchauffe;
	public RefAudioClip malus_time;
	public RefAudioClip shot1;
	public RefAudioClip shot2;
	public RefAudioClip shot3;
	public RefAudioClip shot4;
	public RefAudioClip shot_Combo;
	public RefAudioClip shot_surchauffe;

	//Menu
	public RefAudioClip menu_play;
	public RefAudioClip menu_music;

	//Bool music
	bool highBass1wasplaying;
	bool percuswasplaying;
	bool slowBasswasplaying;
	bool slowdrum1wasplaying;
	bool slowdrum2wasplaying;
	public RefAudioClip combo1;
	public RefAudioClip Combo2;
	public RefAudioClip Combo3;
	public RefAudioClip Combo4;
	/// <summary>
	/// Guards so that each combo level starts its loop at most once until LeaveCombo resets them.
	/// </summary>
	bool isinCombo;
	bool isinCombo2;
	bool isinCombo3;
	bool isinCombo4;

	public static SoundBank Instance {
		get {
			return instance;
		}
	}

	/// <summary>
	/// A duplicate destroys its GameObject and returns before it can replace instance.
	/// </summary>
	void Awake()
	{
		if (instance != null && instance != this) {
			Destroy (this.gameObject);
			Destroy (this);
			return;
		} else {
			instance = this;
		}

	}

	public void PlayMenu()
	{
		SoundEventManager.I.PlayLoop (menu_music);
	}

	public void StopMenu()
	{
		SoundEventManager.I.StopLoop (menu_music,-1);
	}

	public void StopGame()
	{
		// Stops all base and combo loops but leaves menu_music and the combo flags untouched, so
		// only LeaveCombo resets combo state.
		SoundEventManager.I.StopLoop (music_highbass1,-1);
		SoundEventManager.I.StopLoop (music_Highdrum1,-1);
		SoundEventManager.I.StopLoop (music_percus,-1);
		SoundEventManager.I.StopLoop (music_slowBass1,-1);
		SoundEventManager.I.StopLoop (music_slowDrum1,-1);
		SoundEventManager.I.StopLoop (music_slowDrum2,-1);
		SoundEventManager.I.StopLoop (combo1,-1);
		SoundEventManager.I.StopLoop (Combo2,-1);
		SoundEventManager.I.StopLoop (Combo3,-1);
		SoundEventManager.I.StopLoop (Combo4,-1);
	}

	public void StartAllWhenEnterGame()
	{
		SoundEventManager.I.PlayLoop (music_slowDrum1);
		SoundEventManager.I.PlayLoop (music_slowBass1);
		SoundEventManager.I.PlayLoop (music_Highdrum1);
		// Started now but muted, so activeAfter8s only needs to raise the volume rather than start
		// the loop later.
		SoundEventManager.I.findcfg (music_Highdrum1).volume (0);
		SoundEventManager.I.PlayLoop (music_slowDrum2);
		SoundEventManager.I.findcfg (music_slowDrum2).volume (0);
		SoundEventManager.I.PlayLoop (music_highbass1);
		SoundEventManager.I.findcfg (music_highbass1).volume (0);


		// Invoke looks methods up by name, so renaming activeAfter8s or ActiveAfter16s without
		// changing these strings silently skips the unmute.
		Invoke ("activeAfter8s", 8);
		Invoke ("ActiveAfter16s", 16);


	}

	void activeAfter8s()
	{
		SoundEventManager.I.findcfg (music_Highdrum1).volume (1);
		
	}

	void ActiveAfter16s()
	{
		SoundEventManager.I.findcfg (music_slowDrum2).volume (1);
		SoundEventManager.I.findcfg (music_highbass1).volume (1);
	}

	public void PlayHighBass1()
	{
		SoundEventManager.I.PlayLoop (music_highbass1);
	}

	public void PlayHighDrum()
	{
		SoundEventManager.I.PlayLoop (music_Highdrum1);
	}

	public void PlayHighPercus()
	{
		SoundEventManager.I.PlayLoop (music_percus);
	}

	public void PlayHighSlowBass1()
	{
		SoundEventManager.I.PlayLoop (music_slowBass1);
	}

	public void PlaySlowDrum1()
	{
		SoundEventManager.I.PlayLoop (music_slowDrum1);
	}

	public void PlaySlowDrum2()
	{
		SoundEventManager.I.PlayLoop (music_slowDrum2);
	}



	public void PLayShot()
	{
		// Random.Range with int arguments excludes the maximum, so a is 0 to 3 and each of the
		// four shot clips is equally likely.
		int a = Random.Range (0, 4);

		if (a == 0) {
			SoundEventManager.I.Play(shot1);
		}
		if (a == 1) {
			SoundEventManager.I.Play(shot2);
		}
		if (a == 2) {
			SoundEventManager.I.Play(shot3);
		}
		if (a == 3) {
			SoundEventManager.I.Play(shot4);
		}

	}

	public void PlayDestroyTarget()
	{
		SoundEventManager.I.Play(SoundBank.Instance.destroyTarget);
	}



	public void PlaySurchauffeMalus()
	{
		SoundEventManager.I.Play(SoundBank.Instance.malus_surchauffe);
	}

	public void PLayMalusTime()
	{
		SoundEventManager.I.Play(SoundBank.Instance.malus_time);
	}

	public void PlayShoSurchauffe()
	{
		SoundEventManager.I.Play(SoundBank.Instance.shot_surchauffe);
	}

	public void PlayMenuPlay()
	{
		SoundEventManager.I.Play(SoundBank.Instance.menu_play);
	}

	public void EnterCombo()
	{
		// Returns early while a combo is active, so combo1 is not started a second time.
		if (isinCombo) {
			return;
		} else {
			isinCombo = true;
		}

		// Each base loop is stopped only if it is currently playing, and its flag records this for
		// LeaveCombo.
		if(SoundEventManager.I.findcfg(music_highbass1).isPlaying){
			highBass1wasplaying = true;
			SoundEventManager.I.StopLoop(music_highbass1,-1);
		};
		if(SoundEventManager.I.findcfg(music_percus).isPlaying){
			percuswasplaying = true;
			SoundEventManager.I.StopLoop(music_percus,-1);
		};
		if(SoundEventManager.I.findcfg(music_slowBass1).isPlaying){
			slowBasswasplaying = true;
			SoundEventManager.I.StopLoop(music_slowBass1,-1);
		};
		if(SoundEventManager.I.findcfg(music_slowDrum1).isPlaying){
			slowdrum1wasplaying = true;
			SoundEventManager.I.StopLoop(music_slowDrum1,-1);
		};
		if(SoundEventManager.I.findcfg(music_slowDrum2).isPlaying){
			slowdrum2wasplaying = true;
			SoundEventManager.I.StopLoop(music_slowDrum2,-1);
		};

		SoundEventManager.I.PlayLoop(combo1);

	}

	/// <summary>
	/// Does not check isinCombo: it layers Combo2 and restarts slowDrum2, which EnterCombo may have
	/// stopped.
	/// </summary>
	public void EnterCombo2()
	{
		if (isinCombo2) {
			return;
				} else {
			isinCombo2 = true;
				}

		SoundEventManager.I.PlayLoop (Combo2);
		SoundEventManager.I.PlayLoop (music_slowDrum2);
			}

	public void EnterCombo3()
	{
		if (isinCombo3) {
			return;
		} else {
			isinCombo3 = true;
		}

		SoundEventManager.I.PlayLoop(Combo3);
		
	}

	public void EnterCombo4()
	{
		if (isinCombo4) {
			return;
		} else {
			isinCombo4 = true;
		}

		SoundEventManager.I.PlayLoop(Combo4);
		
	}

	public void LeaveCombo()
	{
		// A recorded loop is restarted only if it is not already playing; for example, slowDrum2
		// restarted by EnterCombo2 is left running.
		if (highBass1wasplaying) {
			if(!SoundEventManager.I.findcfg(music_highbass1).isPlaying){
				SoundEventManager.I.PlayLoop(music_highbass1);
			}
		};
		if (percuswasplaying) {
			if(!SoundEventManager.I.findcfg(music_percus).isPlaying){
				SoundEventManager.I.PlayLoop(music_percus);
			}
		};
		if (slowBasswasplaying) {
			if(!SoundEventManager.I.findcfg(music_slowBass1).isPlaying){
				SoundEventManager.I.PlayLoop(music_slowBass1);
			}
		};
		if (slowdrum1wasplaying) {
			if(!SoundEventManager.I.findcfg(music_slowDrum1).isPlaying){
				SoundEventManager.I.PlayLoop(music_slowDrum1);
			}
		};
		if (slowdrum2wasplaying) {
			if(!SoundEventManager.I.findcfg(music_slowDrum2).isPlaying){
				SoundEventManager.I.PlayLoop(music_slowDrum2);
			}
		};

		// Flags are cleared after the restarts, so the next EnterCombo records a fresh set.
		highBass1wasplaying = false;
		percuswasplaying = false;
		slowBasswasplaying = false;
		slowdrum1wasplaying = false;
		slowdrum2wasplaying = false;
		
		// All four combo layers are stopped, whichever combo levels were entered.
		SoundEventManager.I.StopLoop (combo1,-1);
		SoundEventManager.I.StopLoop (Combo2,-1);
		SoundEventManager.I.StopLoop (Combo3,-1);
		SoundEventManager.I.StopLoop (Combo4,-1);
	
		// Resetting the guards lets every combo level play again in the next combo.
		isinCombo = false;
		isinCombo2 = false;
		isinCombo3 = false;
		isinCombo4 = false;
	}
	

	

	// Use this for initialization
	void Start () {
		// Menu music loops from Start until StopMenu is called.
		PlayMenu();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
