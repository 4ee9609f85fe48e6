using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays RefAudioClips on AudioSources of its own object: one-shots on a reused set of sources,
/// loops on one source per clip whose settings findcfg gives.
/// </summary>
public class SoundEventManager : MonoBehaviour {

	private static SoundEventManager _instance;
	public static SoundEventManager I { get { return _instance; } }

	public class Cfg {
		public AudioSource source;
		public float level = 1;

		public bool isPlaying { get { return source.isPlaying; } }

		public void volume(float v) {
			level = v;
			source.volume = v * SoundManager.ins.MaxSoundLevel;
		}
	}

	private Dictionary<RefAudioClip, Cfg> cfgs = new Dictionary<RefAudioClip, Cfg>();
	private List<AudioSource> shots = new List<AudioSource>();

	void Awake() {
		if (_instance != null && _instance != this) {
			Destroy(this);
			return;
		}
		_instance = this;
	}

	/// <summary>
	/// done runs when the clip's length has passed.
	/// </summary>
	public void Play(RefAudioClip clip, Action done = null) {
		AudioSource s = shots.Find(a => !a.isPlaying);
		if (s == null) {
			s = gameObject.AddComponent<AudioSource>();
			shots.Add(s);
		}
		s.clip = clip.clip;
		s.loop = false;
		s.volume = SoundManager.ins.MaxSoundLevel;
		s.Play();
		if (done != null)
			StartCoroutine(after(clip.clip.length, done));
	}

	IEnumerator after(float seconds, Action done) {
		yield return new WaitForSeconds(seconds);
		done();
	}

	/// <summary>
	/// A loop already playing goes on; a stopped one restarts at its cfg's level under the ceiling.
	/// </summary>
	public void PlayLoop(RefAudioClip clip) {
		Cfg c = findcfg(clip);
		if (c.isPlaying)
			return;
		c.source.volume = c.level * SoundManager.ins.MaxSoundLevel;
		c.source.Play();
	}

	/// <summary>
	/// Stops at once; fade is not used.
	/// </summary>
	public void StopLoop(RefAudioClip clip, float fade) {
		findcfg(clip).source.Stop();
	}

	/// <summary>
	/// SoundManager's new ceiling: loops play at their level under it, one-shots at it.
	/// </summary>
	public void SetMaxVolume(float max) {
		foreach (Cfg c in cfgs.Values)
			c.source.volume = c.level * max;
		foreach (AudioSource s in shots)
			s.volume = max;
	}

	public Cfg findcfg(RefAudioClip clip) {
		Cfg c;
		if (!cfgs.TryGetValue(clip, out c)) {
			c = new Cfg { source = gameObject.AddComponent<AudioSource>() };
			c.source.clip = clip.clip;
			c.source.loop = true;
			cfgs[clip] = c;
		}
		return c;
	}
}
