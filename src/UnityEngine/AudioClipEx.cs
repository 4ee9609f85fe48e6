/*
 * Named sound whose AudioClip is loaded from Resources under "Sfx/" plus the name on the first
 * read of clip, then cached. Release drops the cached clip and forces a collection, so the next
 * read loads it again. Playing and stopping are left to subclasses.
 */
using UnityEngine;

namespace UnityEngine {

public abstract class AudioClipEx 
{
	private bool _loaded;
	private string _name;
	private AudioClip _clip;
	
	private AudioClipEx() {}
	
	public AudioClipEx(string pName)
	{
		_name = pName;
		_loaded = false;
	}
	
	public string name
	{
		get
		{
			return _name;
		}
	}
	
	public bool isLoaded
	{
		get
		{
			return _loaded;
		}
	}
	
	public bool isPlaying
	{
		get
		{
			return AudioPlayerEx.isThisSoundPlaying(this);
		}
	}

	public AudioClip clip
	{
			get
			{
			if(!_loaded)
			{
				_clip = (AudioClip) Resources.Load("Sfx/" + _name, typeof(AudioClip));
				// A failed load still sets the flag, so the null result is kept until Release.
				_loaded= true;
			}
			return _clip;
		}
	}
	
	public void Release()
	{
		if(_loaded)
		{
			_loaded = false;
			_clip = null;
			System.GC.Collect();
		}
	}
	
	public abstract void Play(float volume = 1.0f, float pitch = 1.0f, bool loop = false);
	public abstract void Stop();
}

}
