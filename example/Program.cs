/*
 * Builds one inactive canvas holding preference widgets, a styled label and two animated panels,
 * then activates it and drives it on the simulated clock while printing the widgets' state after
 * each step. Prefs owns the three preferences, and every widget reaches them through a ScriptField
 * that names a Prefs field, so a widget and Prefs share one preference object. The steps change a
 * preference from a widget (radio click, slider move) or directly (gold), then run the clock so
 * the widgets can refresh. The closing steps show PanB alone and print once UI reports its
 * animation ended.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The preferences the example's widgets show, named by their ScriptFields.
/// </summary>
public class Prefs : MonoBehaviour
{
	public PlayerPreference mode = new PlayerPreference("example_mode", 1);
	public PlayerPreferenceFloat volume = new PlayerPreferenceFloat("example_volume", 0.5f);
	public PlayerPreference gold = new PlayerPreference("example_gold", 10);
}

/// <summary>
/// The example: one canvas with the UI parts no screen holds, driven on the simulated clock.
/// </summary>
public static class Program
{
	public static void Main()
	{
		var canvas = new GameObject("Canvas");
		// The canvas stays inactive while it is built, so every component is wired before it
		// activates at SetActive(true) below.
		canvas.SetActive(false);
		canvas.AddComponent<Canvas>();
		Prefs prefs = canvas.AddComponent<Prefs>();
		UI ui = canvas.AddComponent<UI>();
		// Creates a named GameObject parented to the canvas, so each widget activates together
		// with it.
		Func<string, GameObject> child = name => { var go = new GameObject(name); go.transform.SetParent(canvas.transform); return go; };
		var radios = new List<RadioPlayerPref>();
		foreach (int v in new[] { 1, 2 }) {
			RadioPlayerPref r = child("Radio" + v).AddComponent<RadioPlayerPref>();
			r.value = v;
			// Both radios name the same "mode" field; each is bound to its own value, 1 or 2.
			r.preference = new ScriptFieldPlayerPreference { script = prefs, field = "mode" };
			radios.Add(r);
		}
		Slider slider = child("Slider").AddComponent<Slider>();
		slider.gameObject.AddComponent<SliderPlayerPref>().preference = new ScriptFieldPlayerPreferenceFloat { script = prefs, field = "volume" };
		Text gold = child("Gold").AddComponent<Text>();
		TextPlayerPreference counter = gold.gameObject.AddComponent<TextPlayerPreference>();
		counter.pref = new ScriptFieldPlayerPreference { script = prefs, field = "gold" };
		counter.toreplace = new TranslatedString("Gold: %1$d");
		var style = ScriptableObject.CreateInstance<TextStyle>();
		style.fontSize = 32;
		style.textColor = Color.red;
		style.textAnchor = TextAnchor.MiddleCenter;
		style.enableOutline = true;
		Text label = child("Label").AddComponent<Text>();
		label.gameObject.AddComponent<TextStyleApply>().textStyle = style;
		var linear = ScriptableObject.CreateInstance<Lerp>();
		linear.curve = AnimationCurve.Linear(0, 0, 1, 1);
		ui.pans = new List<Pan>();
		foreach (string n in new[] { "A", "B" }) {
			GameObject go = child("Pan" + n);
			// Only PanA starts active; PanB stays off until ShowOnly picks it.
			go.SetActive(n == "A");
			Pan p = go.AddComponent<Pan>();
			p.ui = ui;
			// Both panels share one linear curve for moving in and out, half a second each way.
			p.anim = new List<Pan.Anim> { new Pan.Anim { rect = (RectTransform)go.transform, lerpIN = linear, lerpOut = linear,
				timeIn = 0.5f, timeOut = 0.5f, mode = Pan.Transition.MoveToLeft } };
			ui.pans.Add(p);
		}
		canvas.SetActive(true);
		Action<string> show = step => Console.WriteLine("{0:F2} s {1}: radio {2} selected, mode {3} | slider {4:F2} | {5} | label {6} {7} {8}, {9} effect(s) | {10}",
			Time.time, step, radios.Find(r => r.selected).value, prefs.mode.val, slider.value, gold.text, label.fontSize, label.alignment, label.color,
			label.GetComponents<Shadow>().Length, string.Join(", ", ui.pans.ConvertAll(p => p.name + " x " + ((RectTransform)p.transform).offsetMin.x + (p.gameObject.activeSelf ? " on" : " off"))));
		// Runs the simulated clock for one second so the newly active components start before the
		// first print.
		Host.Run(1f);
		show("ready");
		radios[1].btn.onClick.Invoke();
		show("radio 2 clicked");
		slider.value = 0.8f;
		show("slider moved to 0.8");
		// Gold is written straight to the preference rather than through a widget; the Gold text
		// is printed after the clock runs.
		prefs.gold.val = 20;
		Host.Run(1f);
		show("gold set to 20 elsewhere, 1 s later");
		Host.Run(1f);
		show("1 s more");
		ui.ShowOnly(ui.pans[1]);
		// The callback prints only once UI's WaitEndAnim coroutine completes, and the final run
		// gives it a second to do so.
		ui.StartCoroutine(ui.WaitEndAnim(() => show("PanB shown only, its animation ended")));
		Host.Run(1f);
	}
}
