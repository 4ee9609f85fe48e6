/*
 * Wraps a value saved in PlayerPrefs under a key, with a default while the key is unset. The typed
 * subclasses supply load and save for int, bool, float and enum values. Every read goes back to
 * PlayerPrefs, and writes that do not change the value are dropped before save and onchange.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A value kept in PlayerPrefs under key, defaultValue while unset. onchange runs with the new
/// value only when a write changes it.
/// </summary>
[Serializable]
public abstract class PlayerPreferenceBase<T> {
	public string key;
	public T defaultValue;
	/// <summary>
	/// Not serialized, so listeners are attached at run time rather than saved.
	/// </summary>
	[NonSerialized] public Action<T> onchange;

	protected abstract T load();
	protected abstract void save(T v);

	public T val {
		// Nothing is cached; every get checks HasKey and loads again.
		get { return PlayerPrefs.HasKey(key) ? load() : defaultValue; }
		set {
			// Compares against the current val, which is the default while unset. Example: key
			// unset, default 1, writing 1 returns here, so the key stays unset and onchange does
			// not run.
			if (EqualityComparer<T>.Default.Equals(value, val))
				return;
			save(value);
			if (onchange != null)
				onchange(value);
		}
	}
}

[Serializable]
public class PlayerPreference : PlayerPreferenceBase<int> {
	public PlayerPreference() {}
	public PlayerPreference(string key, int defaultValue) { this.key = key; this.defaultValue = defaultValue; }
	protected override int load() { return PlayerPrefs.GetInt(key); }
	protected override void save(int v) { PlayerPrefs.SetInt(key, v); }
}

[Serializable]
public class PlayerPreferenceTransaction : PlayerPreference {
	public PlayerPreferenceTransaction() {}
	public PlayerPreferenceTransaction(string key, int defaultValue) : base(key, defaultValue) {}
}

[Serializable]
public class PlayerPreferenceBool : PlayerPreferenceBase<bool> {
	public PlayerPreferenceBool() {}
	public PlayerPreferenceBool(string key, bool defaultValue) { this.key = key; this.defaultValue = defaultValue; }
	/// <summary>
	/// Any nonzero stored int reads as true.
	/// </summary>
	protected override bool load() { return PlayerPrefs.GetInt(key) != 0; }
	protected override void save(bool v) { PlayerPrefs.SetInt(key, v ? 1 : 0); }
}

[Serializable]
public class PlayerPreferenceFloat : PlayerPreferenceBase<float> {
	public PlayerPreferenceFloat() {}
	public PlayerPreferenceFloat(string key, float defaultValue) { this.key = key; this.defaultValue = defaultValue; }
	protected override float load() { return PlayerPrefs.GetFloat(key); }
	protected override void save(float v) { PlayerPrefs.SetFloat(key, v); }
}

/// <summary>
/// Stored as the enum's int value.
/// </summary>
[Serializable]
public class PlayerPreferenceEnum<E> : PlayerPreferenceBase<E> {
	public PlayerPreferenceEnum() {}
	public PlayerPreferenceEnum(string key, E defaultValue) { this.key = key; this.defaultValue = defaultValue; }
	/// <summary>
	/// The stored int is turned back into E with Enum.ToObject, and Convert.ToInt32 stores it.
	/// </summary>
	protected override E load() { return (E)Enum.ToObject(typeof(E), PlayerPrefs.GetInt(key)); }
	protected override void save(E v) { PlayerPrefs.SetInt(key, Convert.ToInt32(v)); }
}
