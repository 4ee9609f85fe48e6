using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Names a field of a scene component; f reads it, so a widget and the owner share one object.
/// </summary>
[Serializable]
public class ScriptField<T> {
	public MonoBehaviour script;
	public string field;

	public T f {
		get { return (T)script.GetType().GetField(this.field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(script); }
	}
}

[Serializable]
public class ScriptFieldPlayerPreference : ScriptField<PlayerPreference> {}

[Serializable]
public class ScriptFieldPlayerPreferenceFloat : ScriptField<PlayerPreferenceFloat> {}

[Serializable]
public class ScriptFieldPlayerPreferenceTransaction : ScriptField<PlayerPreferenceTransaction> {}
