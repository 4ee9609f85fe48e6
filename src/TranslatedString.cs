using System;

/// <summary>
/// A translation key; str is its text, or the key itself when the table lacks it.
/// </summary>
[Serializable]
public class TranslatedString {
	public string key;

	public TranslatedString() {}
	public TranslatedString(string key) { this.key = key; }

	public string str {
		get {
			string s;
			return key != null && TextManager.translate.TryGetValue(key, out s) ? s : key ?? string.Empty;
		}
	}
}

/// <summary>
/// The key a TranslatedString field gets unless the scene gives another.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class default_translation_key : Attribute {
	public string key;
	public default_translation_key(string key) { this.key = key; }
}

/// <summary>
/// Marks a field holding an achievement id.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class achievment : Attribute {}
