using System;
using UnityEngine;

/// <summary>
/// A clip as SoundEventManager plays it; its playing settings are kept per reference.
/// </summary>
[Serializable]
public class RefAudioClip {
	public AudioClip clip;
}
