/*
 * Plays a looping music track from the shared pool. Play asks AudioPlayerEx for a pooled source
 * and keeps it in ac. StartMute and StartUnMute set up a fade that FixedUpdate advances by
 * Time.fixedDeltaTime on each physics step. On unmute, tracks whose name contains "music_alert"
 * resync to music_alert1 and the rest to music_highdrum1, so layered tracks stay in time.
 */
using UnityEngine;

namespace UnityEngine {
public class Music : AudioClipEx
{
	public bool muted;
	public AudioSource ac;
	private bool playing;
	private bool muting;
	private bool unmuting;
	private float muteDuration;
	private float timeCur;
	private bool isAlert;
	private float unmuteDest;

	public Music(string pName) : base(pName){
		if(pName.Contains("music_alert")){
			isAlert=true;
		}

	}
	public override void Play (float volume = 1, float pitch = 1, bool loop = false)
	{
		if(volume>SoundManager.ins.MaxSoundLevel){
			volume=SoundManager.ins.MaxSoundLevel;
		}
		if(volume == 0) {
			muted=true;
		}
		ac = AudioPlayerEx.playMusic(this, 0, volume);
		// No source comes back while music is disabled; fades then leave ac alone.
		playing = ac != null;
	}
	
	public override void Stop ()
	{
		AudioPlayerEx.stopMusic(this);
	}
	public void PlayFade (float pFade)
	{
		AudioPlayerEx.playFade2Music(this, pFade);
	}
	public void ForceMute(){
		// Sets the volume to zero without setting muted; StartUnMute still proceeds, because the
		// volume is no longer above zero.
		ac.volume=0;
	}
	public void StartMute (float duration)
	{
		if(muted) {
			return;
		}
		muted=true;
		timeCur = 0;
		muteDuration=duration;
		muting = true;
		unmuting = false;
		AudioPlayerEx.Muting(this);
	}
	public void StartUnMute (float duration,float toVolume=1)
	{
		if(!muted && ac.volume>0) {
			return;
		}
		float startTime;
		if(isAlert) {
			startTime = Musics.music_alert1.ac.time;
		} else {
			startTime = Musics.music_highdrum1.ac.time;
		}
		if(startTime<0) {
			startTime=0f;
		}
		// Negative times from the reference source are clamped to zero.
		ac.time = startTime;
		
		// timeCur and muteDuration are shared with StartMute, so an unmute replaces a fade-out in
		// progress.
		timeCur=0;
		muteDuration = duration;
		unmuting = true;
		muting = false;
		muted=false;
		AudioPlayerEx.unMuting(this);
		unmuteDest=toVolume;
	}


  
	public void FixedUpdate() {
		if(!playing) {
			return;
		}
		
		float amount;
		if(muting) {
			timeCur+=Time.fixedDeltaTime;
			if(timeCur>muteDuration) {
				amount = 1;
				muting = false;
			} else {
				amount = timeCur / muteDuration;
			}
			// The fade-out always starts from 1 before the ceiling cap: with a ceiling of 0.5 and
			// a 2 s mute, volume holds at 0.5 until 1 s, then falls to zero.
			float vol = 1-amount;
			if(vol>SoundManager.ins.MaxSoundLevel){
				vol=SoundManager.ins.MaxSoundLevel;
			}
			ac.volume = vol;
		}
		
		if(unmuting) {
			timeCur+=Time.fixedDeltaTime;
			if(timeCur>muteDuration) {
				amount = unmuteDest;
				unmuting = false;
			} else {
				// Example: with a 1 s duration and a target of 0.6, volume is 0.3 after 0.5 s and
				// reaches the target at the end, capped by the ceiling.
				amount = timeCur / muteDuration*unmuteDest;
			}
			if(amount>SoundManager.ins.MaxSoundLevel){
				amount=SoundManager.ins.MaxSoundLevel;
			}
			ac.volume = amount;
		}
	}
}

}
