/*
 * Shows an integer preference in a Text, placed at %1$d in the translated template when it has
 * one; with increment on, LateUpdate counts up to a new value instead of jumping.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class TextPlayerPreference : MonoBehaviour
{
	public ScriptFieldPlayerPreference pref;

	public Text txt;

	public TranslatedString toreplace;
	
	int currentVal;
	float t;
	int v;
	
	public bool increment = true;

	void Awake() {
		if (txt == null) {
			txt = GetComponent<Text>();
		}

		set (pref.f.val);
		currentVal = pref.f.val;
		v = currentVal;
		t = Time.time - 1000;
		if (! increment) {
			pref.f.onchange += set;
		} else {
			pref.f.onchange += delegate(int v2) {
				// Counting waits 0.5 s and then lasts 1 s, so going from 10 to 20 shows 15 after 1
				// s.
				t = Time.time + 0.5f;
				v = currentVal;
				currentVal = v2;
			};
		}
	}

	void set(int v) {
		set (string.Empty + v);
	}
	void set(string v) {
		string txtUP = toreplace.str;
		if (txtUP.Contains( "%1$d" )) {
			txt.text = txtUP.Replace("%1$d", v);
		} else {
			txt.text = v;
		}
	}

	void LateUpdate() {
		if (increment && Application.isPlaying) {
			var f = Mathf.Clamp01(Time.time -t) ;
			set( (int) Mathf.Lerp(v, currentVal, f ) );
		}
	}
}
