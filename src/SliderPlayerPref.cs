/*
 * Keeps a slider and a float preference in step in both directions.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderPlayerPref : MonoBehaviour
{
	public ScriptFieldPlayerPreferenceFloat preference;
	
	void Start() {
		var slider = GetComponent<Slider>();
		slider.value = preference.f.val;
		preference.f.onchange+= delegate(float f) {
			slider.value = f;
		};
		slider.onValueChanged.AddListener(sliderChanged);
	}
	
	public void sliderChanged(float f) {
		// The equality check stops a write-back when a preference change has just moved the
		// slider.
		if (f != preference.f.val) {
			preference.f.val = f;
		}
	}
}
