/*
 * Ties a button to one integer value of a player preference: clicking stores that value, and the
 * button whose value matches the preference becomes non-interactable to show it is selected.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof(Button))]
public class RadioPlayerPref : MonoBehaviour
{
	public int value;

	public ScriptFieldPlayerPreference preference;

	public Button btn;

	private bool initialized = false;
	
	void Start () {
		if (preference != null)
			SetPreference (preference.f);
	}
	
	public void SetPreference(PlayerPreference p) {
		if (p == null)
			return;
		// Guards against adding the click and change listeners twice.
		if (initialized)
			return;
		initialized = true;

		btn = GetComponent<Button>();
		btn.onClick.AddListener(delegate {
			p.val = value;
		});
		selected = p.val == value;

		p.onchange += delegate(int i) {
			selected = (i == value);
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
