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
		public IEnumerator fading;

		public bool isPlaying { get { return source.isPlaying; } }

		public void volume(float v) {
			level = v;
			source.volume = v;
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
		s.Play();
		if (done != null)
			StartCoroutine(after(clip.clip.length, done));
	}

	IEnumerator after(float seconds, Action done) {
		yield return new WaitForSeconds(seconds);
		done();
	}

	/// <summary>
	/// A loop already playing goes on; a stopped one restarts at its cfg's volume.
	/// </summary>
	public void PlayLoop(RefAudioClip clip) {
		Cfg c = findcfg(clip);
		if (c.fading != null) {
			StopCoroutine(c.fading);
			c.fading = null;
			c.source.Stop();
		}
		if (c.isPlaying)
			return;
		c.source.volume = c.level;
		c.source.Play();
	}

	/// <summary>
	/// fade is in seconds; zero or less stops at once.
	/// </summary>
	public void StopLoop(RefAudioClip clip, float fade) {
		Cfg c = findcfg(clip);
		if (fade <= 0 || !c.isPlaying) {
			c.source.Stop();
			return;
		}
		if (c.fading == null) {
			c.fading = fadeOut(c, fade);
			StartCoroutine(c.fading);
		}
	}

	IEnumerator fadeOut(Cfg c, float fade) {
		float from = c.source.volume;
		for (float t = 0; t < fade; t += Time.deltaTime) {
			c.source.volume = from * (1 - t / fade);
			yield return null;
		}
		c.source.Stop();
		c.fading = null;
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
