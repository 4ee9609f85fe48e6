/*
 * Covers start-up and navigation: a scripted command loop that plays a whole round through
 * Program.Run, launch counting with the rate prompt and sign-in, and duplicate singletons. It also
 * covers the two-phase screen switch with its menu bar, banner and lock, the back key, home
 * buttons, headquarters, menu bar tabs and stacked popups. Most tests start from TestScene.Fresh
 * and read results through HudManager.current, Shown and captured log text.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using static TestScene;

public class StartTests
{
	static HudManager Hm { get { return HudManager.Instance; } }

	static void Go(Action click)
	{
		click();
		Host.Run(1f);
	}

	[Fact]
	public void CommandLoopPlaysARoundFromTheStart()
	{
		NewData();
		// Each line is one command: click calls a method by type and name with arguments, where
		// quoted text stays whole and a comma list becomes several values; wait advances time; tap
		// presses a screen point; get and set read and write a member; screen reports the current
		// screen. The last two lines check the replies to an unknown type and an unknown command.
		string script = "click FacebookPlugin.Login\nclick FacebookPlugin.AppRequest Hi \"Come play\" 2,3\n"
			+ "click HomeHud.PlayClicked\nwait 1\nclick MenuBarHud.PlayClicked\nwait 1\nclick TutoPopup.HideTuto\nwait 5\ntap 600 300\nget SurchauffeBar.CurrentState\n"
			+ "click GameHud.PauseClicked\nwait 1\nscreen\nclick PauseHud.ResumeClicked\nset Player.Score 250\nwait 60\nscreen\n"
			+ "click GameOverHud.GoHome\nwait 1\nget HudManager.current\nget GoldManager.GoldAmount.val\nclick Nothing.Here\nfly away\n";
		StringWriter output = new StringWriter();
		Log(() => {
			// Console writes go to the same writer as Program.Run's output, so everything printed
			// during the run is in the checked text.
			Console.SetOut(output);
			Program.Run(new StringReader(script), output);
		});
		string o = output.ToString();
		Assert.Contains("ready, screen Home", o);
		Assert.Contains("FacebookPlugin.AppRequest success: {\"request\":\"10001\",\"to\":[\"2\",\"3\"]}", o);
		Assert.Contains("SurchauffeBar.CurrentState = 1", o);
		Assert.Contains("screen Pause", o);
		Assert.Contains("screen GoodJob", o);
		Assert.Contains("GameOverHud.scoreLabel: Score: 250", o);
		// A score of 250 gains 2 gold, and the total of 2 shows the new data started with none.
		Assert.Contains("GameOverHud.goldGainLabel: + 2", o);
		Assert.Contains("HudManager.current = Home", o);
		Assert.Contains("GoldManager.GoldAmount.val = 2", o);
		Assert.Contains("error: no type Nothing", o);
		Assert.Contains("unknown command: fly", o);
	}

	[Fact]
	public void LaunchShowsHomeSignsInOnceAndAsksForRateEveryTenth()
	{
		Fresh();
		Assert.Equal(AllScreens.Home, Hm.current);
		Assert.True(Shown(HomeHud.Instance));
		Assert.True(Advertisement.isReady());
		Assert.True(AndroidPlugin.GameServices.isSignedIn());
		// The count is 1 on the first launch. Setting it to 8 and relaunching twice gives 10: the
		// ninth launch shows no popup and the tenth shows the rate prompt. A sign-out is kept
		// across relaunch.
		Assert.Equal(1, HomeHud.Instance.nbLaunch.val);
		AndroidPlugin.GameServices.signOut();
		PlayerPrefs.SetInt("nbLaunch", 8);
		Relaunch();
		Assert.False(AndroidPlugin.GameServices.isSignedIn());
		Assert.False(Hm.HasActivePopups());
		Relaunch();
		Assert.Equal(10, HomeHud.Instance.nbLaunch.val);
		Assert.True(Shown(AskPopup.Instance));

		// A second copy of a screen, popup or manager that wakes (the scene loaded again) goes; the first stays.
		foreach (Type t in new[] { typeof(HudManager), typeof(HomeHud), typeof(QGHud), typeof(MenuBarHud), typeof(FacebookHud), typeof(SettingsHud),
			typeof(GameHud), typeof(GameProHud), typeof(PauseHud), typeof(GameOverHud), typeof(ContinueHud), typeof(Statpopup), typeof(TutoPopup),
			typeof(AskPopup), typeof(GameServicesPopup), typeof(SurchauffeBar), typeof(Player), typeof(ValuesManager), typeof(RankManager) }) {
			// For each type a copy is added and then deactivated, and Host.Frame runs one frame
			// before Instance is read again and compared with the first.
			Component first = (Component)t.GetProperty("Instance").GetValue(null);
			GameObject copy = new GameObject("copy");
			copy.AddComponent(t);
			copy.SetActive(false);
			Host.Frame();
			Assert.Same(first, t.GetProperty("Instance").GetValue(null));
			Assert.True(first != null, t.Name);
		}
	}

	[Fact]
	public void ScreensSwitchInTwoPhasesWithMenuBarBannerAndLock()
	{
		Fresh();
		HomeHud.Instance.PlayClicked();
		// The switch from PlayClicked lands between 0.2 s and 0.4 s. While it animates, the shop
		// tab is not interactable and ShopClicked is ignored, so Qg, not Shop, becomes current,
		// and the lock lifts within the next 0.5 s.
		Assert.True(Hm.Animating);
		Assert.False(Hm.MenubarShop.interactable);
		Assert.True(Hm.MenubarQg.interactable);
		MenuBarHud.Instance.ShopClicked();
		Host.Run(0.2f);
		Assert.Equal(AllScreens.Home, Hm.current);
		Host.Run(0.2f);
		Assert.Equal(AllScreens.Qg, Hm.current);
		Assert.False(Shown(HomeHud.Instance));
		Assert.True(Shown(QGHud.Instance) && Shown(MenuBarHud.Instance));
		Assert.True(PluginScript.Instance.bannerShown);
		Host.Run(0.5f);
		Assert.False(Hm.Animating);
		Assert.True(Hm.MenubarShop.interactable);
		Go(MenuBarHud.Instance.PlayClicked);
		// Going into a game hides the menu bar and the banner that the headquarters screen had
		// shown.
		Assert.Equal(AllScreens.Ingame, Hm.current);
		Assert.False(PluginScript.Instance.bannerShown);
		Assert.False(Shown(MenuBarHud.Instance));
	}

	[Fact]
	public void BackKeyClosesTheTopPopupElseFollowsTheScreen()
	{
		Fresh();
		Hm.ShowMessagePopup("a", "1");
		Hm.ShowStatPopup();
		// With two popups stacked, the first back key hides the stat popup on top and the second
		// hides the message. Only the third reaches the screen and opens quit.
		Key();
		Host.Run(0.5f);
		Assert.False(Shown(Statpopup.Instance));
		Assert.True(Hm.HasActivePopups());
		Key();
		Assert.False(Hm.HasActivePopups());
		Key();
		Host.Run(1f);
		Assert.Equal(AllScreens.Quit, Hm.current);
		Key();
		Host.Run(1f);
		Assert.Equal(AllScreens.Home, Hm.current);
		Go(MenuBarHud.Instance.PlayClicked);
		// A first round opens the tutorial and the back key ends it. After that, one back key
		// pauses and the next resumes.
		Assert.True(Player.Instance.inTuto);
		Key();
		Assert.False(Player.Instance.inTuto || Hm.HasActivePopups());
		Host.Run(2f);
		Go(() => Key());
		Assert.Equal(AllScreens.Pause, Hm.current);
		Go(() => Key());
		Assert.Equal(AllScreens.Ingame, Hm.current);
		Assert.False(Player.Instance.IsPaused);
	}

	[Fact]
	public void HomeButtonsCountAndOpenTheirPages()
	{
		Fresh();
		HomeHud home = HomeHud.Instance;
		string log = Log(() => Go(() => {
			home.MoreGameClicked();
			home.FacebookClicked();
			home.ShareClicked();
			home.NewsLetterClicked();
		}));
		// Each of the three counted buttons bumps its counter once. The pages they open are
		// checked through the PluginScript and OpenURL lines in the log.
		Assert.Equal(new[] { 1, 1, 1 }, new[] { home.moreGameAch.val, home.facebookAch.val, home.shareAch.val });
		Assert.Contains("PluginScript.showMoreGames", log);
		Assert.Contains("PluginScript.showDrarevioFacebook", log);
		Assert.Contains("PluginScript.share I'm playing Laser Arcade, join me! https://play.example.com", log);
		Assert.Contains("OpenURL http://m.publisher.example/redir.aspx?quid=nl&os=Android", log);
		home.GameServicesClicked();
		Assert.True(Shown(GameServicesPopup.Instance));
		GameServicesPopup.Instance.HideGameServices();
		Go(home.SettingsClicked);
		Assert.Equal(AllScreens.Settings, Hm.current);
	}

	[Fact]
	public void HeadquartersShowsBestScoreLabelStatsAndHelp()
	{
		Fresh();
		PlayerPrefs.SetInt("bestScore", 900);
		PlayerPrefs.SetInt("gameCount", 3);
		Go(HomeHud.Instance.PlayClicked);
		// QGHud shows only the label text, while the saved best score and game count appear in the
		// stat popup.
		Assert.Equal("Best score", QGHud.Instance.bestScore.text);
		Hm.ShowStatPopup();
		Statpopup s = Statpopup.Instance;
		Assert.Equal(new[] { "900", "3", "Games played" }, new[] { s.bestScoreValue.text, s.gameCountValue.text, s.gameCount.text });
		s.HideStat();
		Hm.ShowHelpPopup();
		Assert.Equal(5, Hm.helpPopup.GetComponent<Canvas>().sortingOrder);
		Hm.helpPopup.Hide();
		// Six seconds let the hide animations finish. The help popup object survives its hide,
		// unlike the destroyme message popups.
		Host.Run(6f);
		Assert.False(Shown(s) || Shown(Hm.helpPopup) || Hm.HasActivePopups());
		Assert.True(Hm.helpPopup != null);
	}

	[Fact]
	public void MenuBarTabsColoursAndScrollingStatsLine()
	{
		Fresh();
		MenuBarHud bar = MenuBarHud.Instance;
		PlayerPrefs.SetInt("bestScore", 1234);
		Go(HomeHud.Instance.PlayClicked);
		Assert.Equal(new[] { bar.SelectedColor, bar.UnSelectedColor, bar.UnSelectedColor }, new[] { bar.QgImg.color, bar.ShopImg.color, bar.FbImg.color });
		Assert.StartsWith("Best score: 1234   /   Best distance : 0", bar.statLine.text);
		float x = bar.statLine.rectTransform.localPosition.x;
		Go(bar.ShopClicked);
		// The stats line scrolls left over time, so its x after the next second is smaller.
		Assert.True(bar.statLine.rectTransform.localPosition.x < x);
		Assert.Equal(AllScreens.Shop, Hm.current);
		Assert.Equal(bar.SelectedColor, bar.ShopImg.color);
		Go(bar.FacebookClicked);
		Assert.Equal(bar.SelectedColor, bar.FbImg.color);
		Go(bar.QGClicked);
		Assert.Equal(AllScreens.Qg, Hm.current);
		// Hiding and showing again in the same frame still leaves the bar shown once time runs.
		bar.Hide();
		bar.Show();
		Host.Run(1f);
		Assert.True(Shown(bar));
		Go(bar.backClicked);
		Assert.Equal(AllScreens.Home, Hm.current);
		Assert.False(Shown(bar));
	}

	[Fact]
	public void PopupsStackRateAndGameServices()
	{
		Fresh();
		GameServicesPopup gs = GameServicesPopup.Instance;
		AndroidPlugin.GameServices.signOut();
		// Signed out, the popup offers Sign in and hides the achievements button. LoginClicked
		// signs in within 2.5 s and swaps the home image, and a second click signs out at once.
		Hm.ShowGameServicespopup();
		Assert.Equal("Sign in", gs.LoginText.text);
		Assert.False(gs.Achievment.gameObject.activeSelf);
		Assert.Equal(gs.AndroidLoggedOut, gs.HomeImg.sprite);
		gs.LoginClicked();
		Host.Run(2.5f);
		Assert.Equal(gs.AndroidLoggedin, gs.HomeImg.sprite);
		gs.ShowGameServices();
		Assert.Equal("Sign out", gs.LoginText.text);
		Assert.Contains("GameServices.Leaderboards.showAll", Log(() => { gs.AchievementClicked(); gs.LeaderBoardClicked(); }));
		gs.LoginClicked();
		Assert.Equal(gs.AndroidLoggedOut, gs.HomeImg.sprite);
		gs.HideGameServices();

		Hm.ShowMessagePopup("A", "first");
		Hm.ShowMissionPopup("M", "done", 100, 200);
		MessagePopup[] pops = UnityEngine.Object.FindObjectsOfType<MessagePopup>().Where(p => p.destroyme).ToArray();
		// Each new message popup sorts one above the last, 5 then 6, and only the bottom one draws
		// the filter. Both are destroyed once their hide has played out.
		Assert.Equal(new[] { 5, 6 }, pops.Select(p => p.GetComponent<Canvas>().sortingOrder));
		Assert.True(pops[0].filter.activeSelf && !pops[1].filter.activeSelf);
		Assert.Equal("+ 100", pops[1].goldGain.text);
		pops[1].Hide();
		pops[0].Hide();
		Host.Run(6f);
		Assert.True(pops[0] == null && pops[1] == null);

		AskPopup ask = AskPopup.Instance;
		Hm.ShowRatePopup();
		Assert.Equal("Do you enjoy Laser Arcade? Please take a moment to rate it.", ask.askText.text);
		Assert.Contains("PluginScript.rate", Log(ask.yesClicked));
		Hm.ShowRatePopup();
		ask.CheckBoxClicked();
		Assert.True(ask.cross.gameObject.activeSelf);
		Assert.Contains("Ask4Rate/NeverAgain", Log(ask.NoClicked));
		// After the never-again box is ticked and the answer is no, the rate popup no longer
		// opens.
		Hm.ShowRatePopup();
		Assert.False(Hm.HasActivePopups());
	}
}
