/*
 * Generic radio button for an enum preference: clicking writes value into the preference, and a
 * change listener keeps selected, and with it a disabled button, in step with whether the stored
 * value equals this one.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof(Button))]
public class RadioPlayerPrefEnum<E, Preference, Field> : MonoBehaviour where Preference : PlayerPreferenceEnum<E> where Field : ScriptField<Preference> 
{
	public E value = default(E);

	public Field preference;
	
	public Button btn;
	
	private bool initialized;

	void Start () {
		if (initialized)
			return;
		initialized = true;

		btn = GetComponent<Button>();
		btn.onClick.AddListener(delegate {
			preference.f.val = value;
		});
		selected = preference.f.val.Equals (value);
		preference.f.onchange += delegate(E i) {
			selected = i.Equals (value);
		};
	}
	
	private bool selected_;
	
	public bool selected {
		get { 
			if (!initialized) {
				Start();
			}
			return selected_;
		}
		set { 
			selected_ = value;
			btn.interactable = !value;
		}
	}
}
