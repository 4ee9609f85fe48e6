/*
 * Drives the home, settings, pause, shop, quit and continue screens of a freshly built scene
 * through their click handlers and the back key. It checks saved settings, shop prices and gold,
 * and which screen ends up current. Each test starts from TestScene.Fresh. Go fires a click and
 * then advances the host one second, so a screen change it starts has finished before the asserts
 * read Hm.current.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestScene;

public class ScreenTests
{
	static HudManager Hm { get { return HudManager.Instance; } }

	/// <summary>
	/// Runs the click, then lets one second of host time pass, so a screen switch started by the
	/// click has completed before the caller checks it.
	/// </summary>
	static void Go(Action click)
	{
		click();
		Host.Run(1f);
	}

	/// <summary>
	/// Counts only popups flagged destroyme that are currently shown, so a message already hidden
	/// is not reported.
	/// </summary>
	static string[] Messages()
	{
		return UnityEngine.Object.FindObjectsOfType<MessagePopup>().Where(p => p.destroyme && Shown(p)).Select(p => p.message.text).ToArray();
	}

	[Fact]
	public void SettingsSlidersAndProHudAreSavedAndMirroredIntoPause()
	{
		Fresh();
		Go(HomeHud.Instance.SettingsClicked);
		SettingsHud s = SettingsHud.Instance;
		PauseHud pause = PauseHud.Instance;
		s.SoundSlider.value = 0.3f;
		s.OpacitySlider.value = 0.4f;
		Assert.Equal(0.3f, SoundManager.ins.MaxSoundLevel);
		Assert.Equal(0.4f, GameHud.Instance.timeLabel.color.a);
		Assert.Equal(0.4f, GameProHud.Instance.comboBg.color.a);
		Assert.Equal(new[] { 0.3f, 0.4f }, new[] { pause.SoundSlider.value, pause.OpacitySlider.value });
		s.HudProYesClicked();
		Assert.True(Hm.useProHud.val);
		Assert.Equal(new[] { s.Selected, s.Unselected }, new[] { pause.proHudYesImg.color, pause.proHudNoImg.color });
		Go(() => Key());
		Assert.Equal(AllScreens.Home, Hm.current);

		// Relaunch rebuilds the scene, so the slider values read next come from what was saved.
		// Setting the pause slider to 0.6 and reading it back from Settings shows the two screens
		// stay in step in both directions.
		Relaunch();
		s = SettingsHud.Instance;
		Assert.Equal(new[] { 0.3f, 0.4f }, new[] { s.SoundSlider.value, s.OpacitySlider.value });
		PauseHud.Instance.SoundSlider.value = 0.6f;
		Assert.Equal(0.6f, s.SoundSlider.value);
		Assert.Equal(new[] { s.Selected, s.Unselected }, new[] { s.proHudYesImg.color, s.proHudNoImg.color });
		s.HudProNoClicked();
		Assert.False(Hm.useProHud.val);
		Assert.Equal(new[] { s.Unselected, s.Selected }, new[] { PauseHud.Instance.proHudYesImg.color, PauseHud.Instance.proHudNoImg.color });
	}

	[Fact]
	public void ShopSellsTheOverheatUpgradeForGold()
	{
		Fresh();
		GoldManager gold = GoldManager.Instance;
		gold.GiveGold(300);
		Go(MenuBarHud.Instance.ShopClicked);
		ShopHud shop = (ShopHud)Hm.Shop;
		// The price goes from 100 to 250 after one purchase. With 300 gold, one buy leaves 200,
		// which is below 250, so the second buy is refused with a message and changes neither gold
		// nor level.
		Assert.Equal(new[] { "0/5", "100" }, new[] { shop.levelLabel.text, shop.priceLabel.text });
		shop.BuyClicked();
		Assert.Equal(200, gold.GetGoldNumber());
		Assert.Equal(1, ValuesManager.Instance.surchauffeLevel.val);
		Assert.Equal(new[] { "1/5", "250", "200" }, new[] { shop.levelLabel.text, shop.priceLabel.text, gold.goldLabels[1].text });
		shop.BuyClicked();
		Assert.Equal(200, gold.GetGoldNumber());
		Assert.Equal(1, ValuesManager.Instance.surchauffeLevel.val);
		Assert.Equal(new[] { "Not enough gold!" }, Messages());
		// The first back key closes the gold message. The second, with its wait, leaves the shop
		// for Home.
		Key();
		Go(() => Key());
		Assert.Equal(AllScreens.Home, Hm.current);

		Go(MenuBarHud.Instance.PlayClicked);
		SurchauffeBar bar = SurchauffeBar.Instance;
		// After one upgrade the limit is 11, so bars 0..10 are active in both the normal and the
		// pro set and bar 11 stays hidden.
		Assert.Equal(11, bar.MaxLimit);
		Assert.True(bar.barres[10].gameObject.activeSelf && bar.barresPro[10].gameObject.activeSelf);
		Assert.False(bar.barres[11].gameObject.activeSelf);

		// At level 5, the label's maximum, the buy is refused even with 5200 gold, and that gold
		// stays untouched.
		ValuesManager.Instance.surchauffeLevel.val = 5;
		gold.GiveGold(5000);
		shop.BuyClicked();
		Assert.Equal(5200, gold.GetGoldNumber());
		Assert.Contains("Maximum level reached", Messages());
	}

	[Fact]
	public void QuitAndContinueScreens()
	{
		Fresh();
		// The back key on Home opens the quit screen. YesClicked only shows up as a logged
		// application quit, and NoClicked returns to Home.
		Go(() => Key());
		QuitHud quit = (QuitHud)Hm.Quit;
		Assert.Equal(AllScreens.Quit, Hm.current);
		Assert.Contains("[Application] Quit", Log(quit.YesClicked));
		Go(quit.NoClicked);
		Assert.Equal(AllScreens.Home, Hm.current);

		Go(() => Hm.Show(AllScreens.Continue));
		Assert.True(Shown(ContinueHud.Instance));
		Go(ContinueHud.Instance.SkipClicked);
		Assert.Equal(AllScreens.GoodJob, Hm.current);
		// The back key on the continue screen leads to the same GoodJob screen as skipping does.
		Go(() => Hm.Show(AllScreens.Continue));
		Go(() => Key());
		Assert.Equal(AllScreens.GoodJob, Hm.current);
		Assert.Empty(Host.Errors);
	}
}
