/*
 * Tests the components that tie UI widgets to player preferences: radios, an enum radio, a slider,
 * text counters, a one-shot text style and animated panels. Each test starts from Fresh, which
 * puts a new temporary directory in GAME_DATA_DIR, resets Host and adds an Owner whose preference
 * fields the widgets reach by field name. Host.Frame and Host.Run advance the simulated clock, and
 * the asserts read PlayerPrefs and the widgets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PreferenceTests
{
	public enum Side { Left, Right }
	public class SidePref : PlayerPreferenceEnum<Side> {}
	public class SideField : ScriptField<SidePref> {}
	public class SideRadio : RadioPlayerPrefEnum<Side, SidePref, SideField> {}

	/// <summary>
	/// Defaults the asserts rely on: mode 1 selects the first radio, gold 10 is the counters' first
	/// text and volume 0.5 the slider's first value.
	/// </summary>
	public class Owner : MonoBehaviour
	{
		public PlayerPreference mode = new PlayerPreference("mode", 1);
		public PlayerPreferenceTransaction gold = new PlayerPreferenceTransaction("gold", 10);
		public PlayerPreferenceFloat volume = new PlayerPreferenceFloat("volume", 0.5f);
		public SidePref side = new SidePref { key = "side" };
	}

	static Owner Fresh()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Directory.CreateTempSubdirectory().FullName);
		Host.Reset();
		return new GameObject("owner").AddComponent<Owner>();
	}

	/// <summary>
	/// The Button goes on first because the new object is active, so AddComponent hands T to
	/// Host.Activate at once and the Button is already there.
	/// </summary>
	static T Add<T>(string name) where T : Component
	{
		var go = new GameObject(name);
		go.AddComponent<Button>();
		return go.AddComponent<T>();
	}

	static RadioPlayerPref Radio(Owner o, int value)
	{
		var r = Add<RadioPlayerPref>("radio" + value);
		r.value = value;
		r.preference = new ScriptFieldPlayerPreference { script = o, field = "mode" };
		return r;
	}

	[Fact]
	public void RadioWritesItsValueAndFollowsChangesElsewhere()
	{
		var o = Fresh();
		var one = Radio(o, 1);
		var two = Radio(o, 2);
		// mode starts at 1, so the radio for 1 is the selected, unclickable one and the radio for
		// 2 stays clickable.
		Host.Frame();
		Assert.False(one.btn.interactable);
		Assert.True(two.btn.interactable);
		two.btn.onClick.Invoke();
		Assert.Equal(2, PlayerPrefs.GetInt("mode"));
		Assert.True(one.btn.interactable);
		Assert.False(two.btn.interactable);
		// No frame runs before the asserts, so a change made through the preference itself reaches
		// both radios at once.
		o.mode.val = 1;
		Assert.False(one.btn.interactable);
		Assert.True(two.btn.interactable);
	}

	[Fact]
	public void EnumRadioOfAGameSubclass()
	{
		var o = Fresh();
		var r = Add<SideRadio>("side");
		r.value = Side.Right;
		r.preference = new SideField { script = o, field = "side" };
		Host.Frame();
		Assert.True(r.btn.interactable);
		r.btn.onClick.Invoke();
		Assert.Equal((int)Side.Right, PlayerPrefs.GetInt("side"));
		Assert.True(r.selected);
		o.side.val = Side.Left;
		Assert.True(r.btn.interactable);
	}

	[Fact]
	public void SliderAndPreferenceFollowEachOtherWithoutEcho()
	{
		var o = Fresh();
		var go = new GameObject("slider");
		var slider = go.AddComponent<Slider>();
		go.AddComponent<SliderPlayerPref>().preference = new ScriptFieldPlayerPreferenceFloat { script = o, field = "volume" };
		int changes = 0;
		o.volume.onchange += v => changes++;
		Host.Frame();
		Assert.Equal(0.5f, slider.value);
		slider.value = 0.2f;
		Assert.Equal(0.2f, PlayerPrefs.GetFloat("volume"));
		o.volume.val = 0.9f;
		Assert.Equal(0.9f, slider.value);
		// Two changes for two new values, 0.2 from the slider and 0.9 from the preference: passing
		// a value on to the other side raises no extra onchange.
		Assert.Equal(2, changes);
	}

	[Fact]
	public void TextPreferenceFillsItsTextAndCountsUp()
	{
		var o = Fresh();
		TextManager.translate["test_gold"] = "Gold: %1$d";
		TextManager.translate["test_plain"] = "plain";
		var go = new GameObject("counter");
		// Both objects stay inactive until their fields are set, so their components are activated
		// only once pref and toreplace are in place.
		go.SetActive(false);
		var counter = go.AddComponent<Text>();
		var tp = go.AddComponent<TextPlayerPreference>();
		tp.pref = new ScriptFieldPlayerPreference { script = o, field = "gold" };
		tp.toreplace = new TranslatedString("test_gold");
		var go2 = new GameObject("direct");
		go2.SetActive(false);
		var direct = go2.AddComponent<Text>();
		var tt = go2.AddComponent<TextPlayerPreferenceTransaction>();
		tt.increment = false;
		tt.pref = new ScriptFieldPlayerPreferenceTransaction { script = o, field = "gold" };
		tt.toreplace = new TranslatedString("test_plain");
		go.SetActive(true);
		go2.SetActive(true);
		Host.Frame();
		Assert.Equal("Gold: 10", counter.text);
		Assert.Equal("10", direct.text);

		o.gold.val = 20;
		// increment is off, so the transaction text jumps straight to 20, while the counting text
		// still reads 10 after 0.4 s.
		Assert.Equal("20", direct.text);
		Host.Run(0.4f);
		Assert.Equal("Gold: 10", counter.text);
		Host.Run(0.6f);
		// One second after the change the count is part-way; Substring(6) drops the six characters
		// of "Gold: ". After two seconds it reads 20.
		Assert.InRange(int.Parse(counter.text.Substring(6)), 13, 17);
		Host.Run(1f);
		Assert.Equal("Gold: 20", counter.text);
	}

	[Fact]
	public void TextStyleApplyStylesOnceThenLeaves()
	{
		Fresh();
		var style = ScriptableObject.CreateInstance<TextStyle>();
		style.fontSize = 40;
		style.textColor = Color.red;
		style.textAnchor = TextAnchor.MiddleCenter;
		style.enableShadow = true;
		style.enableOutline = true;
		style.outlineColor = Color.blue;
		var go = new GameObject("label");
		go.SetActive(false);
		var text = go.AddComponent<Text>();
		go.AddComponent<Shadow>();
		go.AddComponent<TextStyleApply>().textStyle = style;
		go.SetActive(true);
		Host.Frame();
		Assert.Same(style.font, text.font);
		Assert.Equal(40, text.fontSize);
		Assert.Equal(Color.red, text.color);
		Assert.Equal(TextAnchor.MiddleCenter, text.alignment);
		// Outline derives from Shadow, so the Shadow already present and the added Outline make
		// two.
		Assert.Equal(2, go.GetComponents<Shadow>().Length);
		Assert.Equal(Color.blue, go.GetComponent<Outline>().effectColor);
		// The component is gone after one application; the stub's == treats a destroyed object as
		// null.
		Assert.True(go.GetComponent<TextStyleApply>() == null);
	}

	static Pan MakePan(UI ui, Pan.Transition mode, Lerp lerp)
	{
		var go = new GameObject(mode.ToString());
		go.SetActive(false);
		go.AddComponent<BackButton>();
		var p = go.AddComponent<Pan>();
		p.ui = ui;
		p.anim = new List<Pan.Anim> { new Pan.Anim {
			rect = (RectTransform)go.transform, layoutElement = go.AddComponent<Image>(),
			lerpIN = lerp, lerpOut = lerp, timeIn = 0.5f, timeOut = 0.5f, mode = mode } };
		return p;
	}

	[Fact]
	public void PanelsShowHideAndAnimate()
	{
		Fresh();
		new GameObject("canvas").AddComponent<Canvas>();
		var ui = new GameObject("ui").AddComponent<UI>();
		var linear = ScriptableObject.CreateInstance<Lerp>();
		linear.curve = AnimationCurve.Linear(0, 0, 1, 1);
		var mover = MakePan(ui, Pan.Transition.MoveToLeft, linear);
		var fader = MakePan(ui, Pan.Transition.FadeOut, linear);
		ui.pans = new List<Pan> { mover, fader };
		var rect = (RectTransform)mover.transform;
		var img = fader.GetComponent<Image>();
		Host.Frame();
		// After the first frame both pans are hidden: the mover sits one UI width to the left and
		// the fader is fully transparent.
		Assert.Equal(-ui.width, rect.offsetMin.x, 1);
		Assert.Equal(0f, img.color.a, 2);

		ui.Show(mover);
		bool done = false;
		ui.StartCoroutine(ui.WaitEndAnim(() => done = true));
		Host.Run(0.25f);
		// 0.25 s of a 0.5 s linear show is half-way, so the offset is near -width / 2.
		Assert.InRange(rect.offsetMin.x, -ui.width * 0.6f, -ui.width * 0.4f);
		ui.Hide(mover);
		// Hiding mid-show leaves the object active and WaitEndAnim's callback pending; 0.4 s later
		// it has run and the offset reads 0.
		Assert.True(mover.gameObject.activeSelf);
		Assert.False(done);
		Host.Run(0.4f);
		Assert.True(done);
		Assert.Equal(0f, rect.offsetMin.x, 1);

		ui.ShowOnly(fader);
		// ShowOnly turns the other pan off at once; 0.8 s later the fader is opaque and the mover
		// back at -width.
		Assert.False(mover.gameObject.activeSelf);
		Assert.True(fader.gameObject.activeSelf);
		Host.Run(0.8f);
		Assert.Equal(1f, img.color.a, 2);
		Assert.Equal(-ui.width, rect.offsetMin.x, 1);
		ui.Hide(fader);
		Assert.False(fader.gameObject.activeSelf);

		// An out of 25 whole frames lands exactly on 1 and must end with its target off.
		var disabler = MakePan(ui, Pan.Transition.Disable, linear);
		var target = disabler.anim[0].toDisable = new GameObject("target");
		ui.pans.Add(disabler);
		Host.Run(0.6f);
		ui.Show(disabler);
		Host.Run(0.6f);
		Assert.True(target.activeSelf);
		ui.Hide(disabler);
		Host.Run(0.6f);
		Assert.False(target.activeSelf);
	}
}
