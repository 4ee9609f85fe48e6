using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The host's part: the game's one scene, built in code as the engine would load it. The scene is
/// built inactive, wired, then activated, so every Awake sees its fields set.
/// </summary>
public static class GameScene
{
	static GameObject root;
	static readonly List<Component> made = new List<Component>();

	public static GameObject Build()
	{
		Host.Reset();
		made.Clear();
		root = new GameObject("Scene");
		root.SetActive(false);

		Add<Camera>();
		Add<ValuesManager>();
		Add<SoundManager>();
		Add<SoundEventManager>();
		Add<SoundBank>();
		Add<PluginScript>();
		Add<AppOfTheDayU5>();
		PluginUtils utils = Add<PluginUtils>();
		Add<FacebookPlugin>();
		Add<GameServicesManager>();
		GoldManager gold = Add<GoldManager>();
		Add<RankManager>();
		Player player = Add<Player>();
		SurchauffeBar bar = Add<SurchauffeBar>();
		HudManager hm = Add<HudManager>();

		MenuBarHud menuBar = Screen<MenuBarHud>(false);
		HomeHud home = Screen<HomeHud>(true);
		QGHud qg = Screen<QGHud>(true);
		ShopHud shop = Screen<ShopHud>(true);
		FacebookHud fb = Screen<FacebookHud>(true);
		SettingsHud settings = Screen<SettingsHud>(true);
		GameHud game = Screen<GameHud>(false);
		GameProHud pro = Screen<GameProHud>(false);
		PauseHud pause = Screen<PauseHud>(false);
		GameOverHud goodJob = Screen<GameOverHud>(true);
		QuitHud quit = Screen<QuitHud>(true);
		ContinueHud cont = Screen<ContinueHud>(true);
		hm.MenuBar = menuBar;
		hm.Home = home;
		hm.QG = qg;
		hm.Shop = shop;
		hm.Facebook = fb;
		hm.Settings = settings;
		hm.Ingame = game;
		hm.IngamePro = pro;
		hm.Pause = pause;
		hm.GoodJob = goodJob;
		hm.Quit = quit;
		hm.Continue = cont;

		hm.statPopup = Add<Statpopup>(true);
		hm.tutoPopup = Add<TutoPopup>(true);
		AskPopup ask = Add<AskPopup>(true);
		GameServicesPopup services = Add<GameServicesPopup>(true);
		hm.helpPopup = Add<MessagePopup>(true, "HelpPopup");
		foreach (MessagePopup p in new[] { hm.statPopup, hm.tutoPopup, ask, services, hm.helpPopup }) {
			p.destroyme = false;
		}
		// The rate popup keeps the sorting order the scene gives it.
		ask.GetComponent<Canvas>().sortingOrder = 20;
		hm.messagePopupPrefab = Prefab<MessagePopup>(true);
		hm.missionpopupPrefab = Prefab<MissionPopup>(true);
		fb.friendPrefab = Prefab<FacebookFriend>(false);
		fb.friendPrefab.gameObject.AddComponent<TweenPosition>();

		// What the fields can't tell: shared objects, where things sit, colours, defaults.
		hm.isFirstLaunch = new PlayerPreferenceBool("isFirstLaunch", true);
		ask.NeverAgain = utils.ask4Rate_never = new PlayerPreferenceBool("ask4Rate_never", false);
		services.HomeImg = Child<Image>(home.gameObject, "GameServicesIcon");
		gold.goldLabels = new List<Text> { Child<Text>(menuBar.gameObject, "gold"), Child<Text>(shop.gameObject, "gold") };
		bar.barres = Bars(game);
		bar.barresPro = Bars(pro);
		bar.filterList = new[] { Child(game.gameObject, "filter"), Child(pro.gameObject, "filter") };
		bar.Colors = new Color[15];
		for (int i = 0; i < 15; i++) {
			bar.Colors[i] = Color.Lerp(Color.green, Color.red, i / 14f);
		}
		player.gameColors = new[] { new Color(0.1f, 0.1f, 0.2f), new Color(0.1f, 0.3f, 0.5f), new Color(0.5f, 0.2f, 0.1f), new Color(0.6f, 0.1f, 0.1f) };
		menuBar.SelectedColor = Color.yellow;
		menuBar.UnSelectedColor = Color.white;
		settings.Selected = Color.green;
		settings.Unselected = Color.gray;

		foreach (Component c in made) {
			Fill(c, c.gameObject);
		}
		// Each in-game HUD's opacity setting fades its own labels and images.
		game.ChangeMyOpacity = Own<Image>(game);
		game.ChangeMyOpacityLabels = Own<Text>(game);
		pro.ChangeMyOpacity = Own<Image>(pro);
		pro.ChangeMyOpacityLabels = Own<Text>(pro);

		foreach (Slider s in new[] { pause.SoundSlider, pause.OpacitySlider, settings.SoundSlider, settings.OpacitySlider }) {
			s.value = 1f;
		}
		pause.SoundSlider.onValueChanged.AddListener(v => pause.SoundSliderChanged());
		pause.OpacitySlider.onValueChanged.AddListener(v => pause.OpacitySliderChanged());
		settings.SoundSlider.onValueChanged.AddListener(v => settings.SoundSliderChanged());
		settings.OpacitySlider.onValueChanged.AddListener(v => settings.OpacitySliderChanged());
		foreach (GameObject g in new[] { game.comboBg.gameObject, game.feedbackText.gameObject, game.surchauffeLabel.gameObject,
			pro.comboBg.gameObject, pro.feedbackText.gameObject, pro.surchauffeLabel.gameObject,
			bar.filterList[0], bar.filterList[1], player.lazer, fb.Top, fb.Bot }) {
			g.SetActive(false);
		}
		ask.cross.gameObject.SetActive(ask.NeverAgain.val);
		game.surchauffeLabel.text = pro.surchauffeLabel.text = "OVERHEAT";
		hm.tutoPopup.message.text = hm.helpPopup.message.text = TextManager.translate["tuto_text"];

		root.SetActive(true);
		return root;
	}

	static T Screen<T>(bool hasAds) where T : Hud
	{
		T hud = Add<T>(true);
		hud.HasAds = hasAds;
		return hud;
	}

	/// <summary>
	/// A scene object under the root holding one component (and a disabled Canvas for screens and
	/// popups); it wakes when the root is activated.
	/// </summary>
	static T Add<T>(bool canvas = false, string name = null) where T : Component
	{
		GameObject go = Child(root, name ?? typeof(T).Name);
		if (canvas) {
			go.AddComponent<Canvas>().enabled = false;
		}
		T c = go.AddComponent<T>();
		made.Add(c);
		return c;
	}

	static T Prefab<T>(bool canvas) where T : Component
	{
		GameObject go = new GameObject(typeof(T).Name);
		Host.MakePrefab(go);
		if (canvas) {
			go.AddComponent<Canvas>().enabled = false;
		}
		return Fill(go.AddComponent<T>(), go);
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform);
		return go;
	}

	static T Child<T>(GameObject parent, string name) where T : Component
	{
		return Child(parent, name).AddComponent<T>();
	}

	static Image[] Bars(Component hud)
	{
		Image[] bars = new Image[15];
		for (int i = 0; i < bars.Length; i++) {
			bars[i] = Child<Image>(hud.gameObject, "bar" + i);
		}
		return bars;
	}

	static List<T> Own<T>(Component hud)
	{
		return hud.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.FieldType == typeof(T)).Select(f => (T)f.GetValue(hud)).ToList();
	}

	/// <summary>
	/// Gives each unset public field its own child object or value, named after the field: a key
	/// field takes the name of the field holding its object (a TranslatedString's, that of its
	/// default_translation_key), as does an achievement id.
	/// </summary>
	static T Fill<T>(T target, GameObject owner, string outer = null)
	{
		foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			if (f.FieldType.IsValueType || f.IsInitOnly || f.IsDefined(typeof(HideInInspector)) || f.IsDefined(typeof(NonSerializedAttribute))
				|| f.GetValue(target) != null) {
				continue;
			}
			string name = outer ?? f.GetCustomAttribute<default_translation_key>()?.key ?? f.Name;
			object v = f.FieldType != typeof(string) ? Value(f.FieldType, owner, name)
				: f.Name == "key" || f.IsDefined(typeof(achievment)) ? name : null;
			if (v != null) {
				f.SetValue(target, v);
			}
		}
		return target;
	}

	static object Value(Type t, GameObject owner, string name)
	{
		if (t == typeof(GameObject)) return Child(owner, name);
		if (t == typeof(Canvas)) return owner.GetComponent<Canvas>();
		if (t == typeof(Sprite)) return new Sprite { name = name };
		if (t == typeof(Font)) return new Font(name);
		if (t == typeof(AudioClip)) return Resources.Load<AudioClip>("Sfx/" + name);
		if (typeof(UnityEventBase).IsAssignableFrom(t)) return Activator.CreateInstance(t);
		if (typeof(Component).IsAssignableFrom(t)) {
			// A manager already in the scene is shared; anything else gets its own child.
			Component c = made.Find(m => m.GetType() == t);
			if (c != null || t.IsAbstract) return c;
			c = Child(owner, name).AddComponent(t);
			return t.Namespace == null ? Fill(c, c.gameObject) : c;
		}
		if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
			IList list = (IList)Activator.CreateInstance(t);
			Type e = t.GetGenericArguments()[0];
			// Lists the game fills itself (friend rows, their tweens) start empty.
			if (e == typeof(GEAnim) || e == typeof(GameObject) || e.Namespace == "UnityEngine.UI") {
				list.Add(Value(e, owner, name));
			}
			return list;
		}
		if (t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null) {
			return Fill(Activator.CreateInstance(t), owner, name);
		}
		return null;
	}
}
