/*
 * Keeps a static pool of 50 AudioSource components on one GameObject, shared by sound effects and
 * music. Initialize creates the pool and reads the sound and music switches from PlayerPrefs, and
 * it must run before any other call touches the pool. Effects and music each take the first idle
 * source, and clips are matched by name when checking, muting or stopping. A parallel listPlaying
 * flag marks slots that hold audible music, which lets SetMaxVolume raise only those slots when
 * the ceiling goes up. Slots 0 and 1 are also addressed directly by the fade, pause and resume
 * helpers.
 */
using UnityEngine;

namespace UnityEngine {

public class AudioPlayerEx
{
	private static bool soundEnabled;
	private static bool musicEnabled;
	private static GameObject gameObject;
	
	private static AudioSource[] listAudio;
	/// <summary>
	/// Per-slot flag at the same index as listAudio: set for music playing at non-zero volume,
	/// cleared for effects and muted music.
	/// </summary>
	private static bool[] listPlaying;
	private const int POOL_SIZE = 50;
	
	private AudioPlayerEx() {}

  public static bool SoundEnabled
  {
    get { return soundEnabled; }
    set
    {
      soundEnabled = value;
      // Stored as 1 or 0; Initialize reads it back with 1 as the default, so both switches start
      // on.
      PlayerPrefs.SetInt("sound", soundEnabled ? 1 : 0);
      PlayerPrefs.Save();
    }
  }
  
  public static bool MusicEnabled
  {
    get { return musicEnabled; }
    set
    {
      musicEnabled = value;
      PlayerPrefs.SetInt("music", musicEnabled ? 1 : 0);
      PlayerPrefs.Save();
    }
  }
  
	public static void Initialize(GameObject pGameObject)
	{
		gameObject = pGameObject;

		soundEnabled = (PlayerPrefs.GetInt("sound", 1) == 1);
		musicEnabled = (PlayerPrefs.GetInt("music", 1) == 1);
		listAudio = new AudioSource[POOL_SIZE];
		listPlaying=new bool[POOL_SIZE];
		
		for(int i = 0; i < listAudio.Length; i++)
		{
			AudioSource audio = gameObject.AddComponent<AudioSource>();
			audio.mute = false;
			audio.bypassEffects = false;
			audio.bypassListenerEffects = false;
			audio.bypassReverbZones = false;
			audio.loop = false;
			audio.playOnAwake = true;
			audio.priority = 128;
			audio.volume = 1.0f;
			// The starting volume of 1 is capped at the SoundManager ceiling.
			if(audio.volume>SoundManager.ins.MaxSoundLevel){
				audio.volume = SoundManager.ins.MaxSoundLevel;
			}
			audio.pitch = 1.0f;
			listAudio[i] = audio;
			listPlaying[i]=false;
		}
	}
	
	public static bool isThisSoundPlaying(AudioClipEx clip)
	{
		// Music clips count while music is enabled, even with effects disabled.
		if (!soundEnabled && !musicEnabled) return false;
		foreach(AudioSource audio in listAudio)
		{
			if(audio != null && audio.isPlaying && audio.clip.name.Equals(clip.name))
			{
				return true;
			}
		}
		return false;
	}
	
	public static void playSound(AudioClipEx clip, float volume = 1.0f, float pitch = 1.0f, bool loop = false)
	{
		if (!soundEnabled) return;
		// If all 50 sources are busy, the effect is dropped without error.
		foreach(AudioSource audio in listAudio)
		{
			if(audio != null && !audio.isPlaying)
			{
				// The slot may have carried music; an effect is never raised with the ceiling.
				listPlaying[System.Array.IndexOf(listAudio, audio)]=false;
				audio.clip = clip.clip;
				audio.loop = loop;
				audio.volume = volume;
				if(audio.volume>SoundManager.ins.MaxSoundLevel){
					audio.volume = SoundManager.ins.MaxSoundLevel;
				}
				audio.pitch = pitch;
				audio.Play();
				break;
			}
		}
	}
	public static void Muting(AudioClipEx clip)
	{
		for(int i=0;i<listAudio.Length;i++){
			AudioSource audio=listAudio[i];
			if(audio != null && audio.isPlaying && audio.clip.name.Equals(clip.name))
			{
				// Muting and unMuting change only the flag; the Music instance does the volume
				// fade itself.
				listPlaying[i]=false;
			}
		}
	}
	
	public static void unMuting(AudioClipEx clip)
	{
		for(int i=0;i<listAudio.Length;i++){
			AudioSource audio=listAudio[i];
			if(audio != null && audio.isPlaying && audio.clip.name.Equals(clip.name))
			{

				listPlaying[i]=true;
			}
		}
	}
	
	public static void stopSound(AudioClipEx clip)
	{
		foreach(AudioSource audio in listAudio)
		{
			if(audio != null && audio.isPlaying  && audio.clip.name.Equals(clip.name))
			{
				audio.Stop();
			}
		}
	}
	
	public static AudioSource playMusic(AudioClipEx clip, float fade = 0, float volume = 1.0f)
	{
		if (!musicEnabled) return null;
		
		for(int i=0;i<listAudio.Length;i++){
			AudioSource audio=listAudio[i];
			if(audio != null && !audio.isPlaying)
			{
				// A track started silent stays unflagged, so raising the ceiling does not make it
				// audible.
				if(volume==0){
					listPlaying[i]=false;
				} else {
					listPlaying[i]=true;
				}
				audio.clip = clip.clip;
				audio.loop = true;
				audio.volume = volume;
				if(audio.volume>SoundManager.ins.MaxSoundLevel){
					audio.volume = SoundManager.ins.MaxSoundLevel;
				}
				audio.pitch = 1.0f;
				audio.Play();

				// The source is returned so the caller can fade its volume directly; null means
				// music is off or no source was idle.
				return audio;
			}
		}
		return null;
	}
	
	public static void playFade2Music(AudioClipEx clip, float fade = 0)
	{
		if (!musicEnabled) return;
			// Slot 1 is taken whatever it was playing and restarted silent with the new clip.
			listAudio[1].volume = 0.0f;
			listAudio[1].clip = clip.clip;
			listAudio[1].loop = true;
			listAudio[1].Play();
		}
	
	public static void stopMusic(AudioClipEx clip)
	{
		foreach(AudioSource audio in listAudio)
		{
			if(audio != null && audio.isPlaying && audio.clip.name.Equals(clip.name))
			{
				audio.Stop();
			}
		}
	}
	
	public static void stopMusic(float fade)
	{
		// Only a fade of zero or less stops anything, and then only slot 0.
		if (fade > 0.0f)
		{
		}
		else if(listAudio[0].clip != null)
		{
			listAudio[0].Stop();
		}
	}
	
	public static void pauseMusic(float fade = 0)
	{
		if (!musicEnabled) return;
		
		if (listAudio[0].clip != null && fade == 0) 
		{
			listAudio[0].Pause();
		} 
		else 
		{
		}
	}
	
	public static void resumeMusic(float fade = 0)
	{
		if (!musicEnabled) return;
	
		if(listAudio[0].clip != null)
		{
			if(fade == 0) 
			{
				// With fade zero, playback resumes at full volume up to the ceiling; otherwise it
				// restarts at zero volume.
				listAudio[0].volume = Mathf.Min(1.0f, SoundManager.ins.MaxSoundLevel);
				listAudio[0].Play();
			}
			else
			{
				listAudio[0].volume = 0.0f;
				listAudio[0].Play();
			}
		}
	}



  	/// <summary>
  	/// Advances the mute and unmute fades of the thirteen listed tracks; each returns at once
  	/// unless it is playing.
  	/// </summary>
  	public static void FixedUpdate(){
		Musics.music_highbass1.FixedUpdate ();
		Musics.music_highdrum1.FixedUpdate ();
		Musics.music_menu.FixedUpdate ();
		Musics.music_percus.FixedUpdate ();
		Musics.music_slowbass1.FixedUpdate ();
		Musics.music_slowdrum1.FixedUpdate ();
		Musics.music_slowdrum2.FixedUpdate ();
		Musics.music_alert1.FixedUpdate ();
		Musics.music_alert2.FixedUpdate ();
		Musics.music_alert3.FixedUpdate ();
		Musics.music_combo4.FixedUpdate ();
		Musics.RS_music6.FixedUpdate ();
		Musics.RS_music7.FixedUpdate ();
	}


  public static void toggleSound()
  {
    if (soundEnabled)
    {
      SoundEnabled = false;
    }
    else
    {
      SoundEnabled = true;
    }
  }
  
  public static void toggleMusic()
  {
    if (musicEnabled)
    {
      MusicEnabled = false;
      // Turning music off also stops slot 0.
      stopMusic(0);
    }
    else
    {
      MusicEnabled = true;
    }
  }
	/// <summary>
	/// Lowering the ceiling caps every slot, effects included; raising it lifts only flagged music.
	/// Example: OldMax 0.5 and v 0.8 raise a flagged track at 0.5 or 0.2 to 0.8 and leave an effect
	/// at 0.3 alone; v 0.4 pulls a 0.5 track and any louder effect down to 0.4.
	/// </summary>
	public static void SetMaxVolume(float v,float OldMax){
		if(v==OldMax){
			return;
		}
		if(v<OldMax){
			for(int i=0;i<listAudio.Length;i++){
				if(listAudio[i].volume>v){
					listAudio[i].volume=v;
				}
			}
		} else {
			for(int i=0;i<listAudio.Length;i++){
				if(listAudio[i].volume<v && listPlaying[i]){
					listAudio[i].volume=v;
				}
			}
		}
	}

}

}
