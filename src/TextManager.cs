using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The translations, read once from Resources/translations: one "key=value" line each.
/// </summary>
public static class TextManager {
	private static Dictionary<string, string> _translate;

	public static Dictionary<string, string> translate {
		get {
			if (_translate == null) {
				_translate = new Dictionary<string, string>();
				foreach (string line in Resources.Load<TextAsset>("translations").text.Split('\n')) {
					int i = line.IndexOf('=');
					if (i > 0)
						_translate[line.Substring(0, i)] = line.Substring(i + 1).TrimEnd('\r');
				}
			}
			return _translate;
		}
	}
}
