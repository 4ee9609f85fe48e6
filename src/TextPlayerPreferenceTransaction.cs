/*
 * Displays the integer of a transaction preference in a Text, through the %1$d slot of the
 * translated template if it has one, and either updates on each change or animates between values.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class TextPlayerPreferenceTransaction : MonoBehaviour
{
	public ScriptFieldPlayerPreferenceTransaction pref;
	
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
		// Set far in the past so progress is already 1 and the current value shows from the first
		// frame.
		t = Time.time - 1000;

		if (! increment) {
			pref.f.onchange += set;
		} else {
			pref.f.onchange += delegate(int v2) {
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
