/*
 * Plays rounds end to end through the game's singletons on Host's simulated clock. Each test
 * starts from TestScene's Fresh, calls menu and popup handlers directly, advances time with
 * Host.Run and checks the current screen, labels, saved counters, gold and xp. Go presses
 * something and gives it one second to settle; Play also sets tutoDone and the round length before
 * pressing Play; Tap presses screen point (740, 360) and runs a tenth of a second.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using static TestScene;

public class RoundTests
{
	static HudManager Hm { get { return HudManager.Instance; } }
	static Player P { get { return Player.Instance; } }

	static void Go(Action click)
	{
		click();
		Host.Run(1f);
	}

	static void Play(float duration)
	{
		Fresh();
		P.tutoDone.val = true;
		ValuesManager.Instance.GameDuration = duration;
		Go(MenuBarHud.Instance.PlayClicked);
	}

	static void Tap()
	{
		Host.Tap(740, 360);
		Host.Run(0.1f);
	}

	[Fact]
	public void RoundRunsFromPlayToResultsWithItsLabels()
	{
		Play(5f);
		GameHud hud = GameHud.Instance;
		P.Score = 250;
		Host.Run(0.5f);
		// Half a second after Go's second the five-second round is in play with the second game
		// colour and the drum music; the time label reads 4 and the distance is about 15.
		Assert.Equal(AllScreens.Ingame, Hm.current);
		Assert.InRange(P.distanceTotale, 14.9f, 15.1f);
		Assert.Equal(P.gameColors[1], Camera.main.backgroundColor);
		Assert.True(SoundEventManager.I.findcfg(SoundBank.Instance.music_slowDrum1).isPlaying);
		Assert.Equal(new[] { "4", "" + (int)P.distanceTotale, "250" }, new[] { hud.timeLabel.text, hud.distanceLabel.text, hud.scoreLabel.text });
		Hm.SetFeedBack("Nice!");
		Assert.Equal("Nice!", hud.feedbackText.text);
		Host.Run(1.1f);
		Assert.False(hud.feedbackText.gameObject.activeSelf);
		Host.Run(3.4f);
		Assert.Equal(AllScreens.GoodJob, Hm.current);
		Assert.True(P.isGameOver);
		Assert.Equal("0", hud.timeLabel.text);
		GameOverHud r = GameOverHud.Instance;
		Assert.Equal(new[] { "Distance: " + (int)P.distanceTotale + " m", "Score: 250", "Best score: 250", "+ 2" },
			new[] { r.distanceLabel.text, r.scoreLabel.text, r.bestScoreLabel.text, r.goldGainLabel.text });
		// One five-second round with 250 points counts one game, 5 s as both longest and total
		// duration and a best score of 250; calling EndGame again keeps the count at 1.
		Assert.Equal(new[] { 1, 5, 5, 250 }, new[] { P.gameCount.val, P.maxDuration.val, P.totalDuration.val, P.bestScore.val });
		P.EndGame();
		Assert.Equal(1, P.gameCount.val);
		Go(r.GoHome);
		Assert.Equal(AllScreens.Home, Hm.current);
		Assert.False(P.isInGame);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void PauseFromButtonAndLeavingTheAppThenResumeRetryAndHome()
	{
		Fresh();
		P.tutoDone.val = true;
		Hm.useProHud.val = true;
		Go(MenuBarHud.Instance.PlayClicked);
		Host.Run(0.5f);
		Assert.Same(Hm.IngamePro, Hm.currentHud);
		// With no round length set here, the pro HUD's time label reads 59.
		Assert.Equal("59", GameProHud.Instance.timeLabel.text);
		Go(() => GameProHud.Instance.PauseClicked());
		Assert.Equal(AllScreens.Pause, Hm.current);
		float t = P.timer.secondes;
		Host.Run(1f);
		// The timer stands still while paused and gains more than 0.9 s in the second after
		// resuming; leaving the app pauses it the same way.
		Assert.Equal(t, P.timer.secondes);
		Go(PauseHud.Instance.ResumeClicked);
		Assert.Equal(AllScreens.Ingame, Hm.current);
		Assert.True(P.timer.secondes > t + 0.9f);
		Host.ApplicationPause(true);
		Host.Run(1f);
		Assert.Equal(AllScreens.Pause, Hm.current);
		Assert.True(P.IsPaused);

		PauseHud.Instance.RetryClicked();
		Host.Run(0.5f);
		GameProHud.Instance.PauseClicked();
		Host.Run(1f);
		Assert.Equal(AllScreens.Ingame, Hm.current);
		Assert.False(P.IsPaused);
		// A pause click half a second into the retried round does not stop it: a second later it
		// is in game, unpaused, with about 1.5 s on the timer, and the game count reads 1 until
		// Home makes it 2.
		Assert.InRange(P.timer.secondes, 1.4f, 1.6f);
		Assert.Equal(1, P.gameCount.val);
		Go(() => GameProHud.Instance.PauseClicked());
		Go(PauseHud.Instance.HomeClicked);
		Assert.Equal(AllScreens.Home, Hm.current);
		Assert.Equal(2, P.gameCount.val);
		Assert.Equal(P.gameColors[0], Camera.main.backgroundColor);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ResultsPayGoldAndAReachedMissionOnceThePopupsClose()
	{
		Fresh();
		P.tutoDone.val = true;
		P.missionType.val = (int)MissionType.GetXscore;
		ValuesManager.Instance.GameDuration = 2f;
		Go(MenuBarHud.Instance.PlayClicked);
		P.Score = 5250;
		Host.Run(1.45f);
		Assert.Equal(AllScreens.GoodJob, Hm.current);
		// Go's second plus 1.45 s runs past the two-second round, so the results are up while the
		// mission popup still animates.
		Assert.True(Hm.Animating);
		MissionPopup pop = UnityEngine.Object.FindObjectsOfType<MissionPopup>().Single();
		Assert.Equal(new[] { "Mission complete!", "Score 5000 points in total", "+ 100", "+ 200" },
			new[] { pop.title.text, pop.message.text, pop.goldGain.text, pop.XpGain.text });
		Assert.Equal("+ 152", GameOverHud.Instance.goldGainLabel.text);
		Assert.Equal("+ 5450", GameOverHud.Instance.xpGainLabel.text);
		// Gold and xp are only listed while the popup is open; none is paid until it is hidden and
		// a frame has run, and the paid mission is then replaced by another type.
		Assert.Equal(0, GoldManager.Instance.GetGoldNumber());
		pop.Hide();
		Host.Frame();
		Assert.False(Hm.HasActivePopups());
		Assert.Equal(152, GoldManager.Instance.GetGoldNumber());
		Assert.Equal(5450, RankManager.Instance.xp.val);
		Assert.NotEqual((int)MissionType.GetXscore, P.missionType.val);
		Host.Run(3f);
		// Three more seconds pay nothing twice: gold and the first gold label stay at 152.
		Assert.Equal(152, GoldManager.Instance.GetGoldNumber());
		Assert.Equal("152", GoldManager.Instance.goldLabels[0].text);
	}

	[Fact]
	public void MissionsCountThisRoundOrTheRoundsSinceTheyBegan()
	{
		Fresh();
		GoldManager gold = GoldManager.Instance;
		P.missionType.val = (int)MissionType.GetXscoreInFiveGame;
		P.Score = 300;
		for (int i = 0; i < 5; i++) {
			P.CheckMissionSuccess();
		}
		Assert.Equal(0, P.missionProgress.val);
		P.Score = 1000;
		// At 1000 points the first check pays nothing and the second pays 100 and opens one popup.
		P.CheckMissionSuccess();
		Assert.Equal(0, gold.GetGoldGain());
		P.CheckMissionSuccess();
		Assert.Equal(100, gold.GetGoldGain());
		Assert.Single(UnityEngine.Object.FindObjectsOfType<MissionPopup>());

		P.missionType.val = (int)MissionType.ShootXtargetInSingleGame;
		P.targetsHit = 20;
		// Two checks at 20 hits pay nothing more; one at 30 brings the gain to 200 gold and 400
		// xp.
		P.CheckMissionSuccess();
		P.CheckMissionSuccess();
		Assert.Equal(100, gold.GetGoldGain());
		P.targetsHit = 30;
		P.CheckMissionSuccess();
		Assert.Equal(200, gold.GetGoldGain());
		Assert.Equal(400, RankManager.Instance.GetXpGain());
	}

	[Fact]
	public void RatePopupComesOnGameTenAndFifteen()
	{
		Play(1f);
		foreach (int game in new[] { 5, 10, 14, 15 }) {
			// The count is set one below game so the replay plays that game; only games 10 and 15
			// ask for a rating, and a shown popup is refused before the next replay.
			P.gameCount.val = game - 1;
			Go(GameOverHud.Instance.ReplayClicked);
			Host.Run(1f);
			Assert.Equal(AllScreens.GoodJob, Hm.current);
			Assert.Equal(game == 10 || game == 15, Shown(AskPopup.Instance));
			if (Hm.HasActivePopups()) {
				AskPopup.Instance.NoClicked();
				Host.Run(0.5f);
			}
		}
	}

	[Fact]
	public void OverheatGaugeRisesCoolsAndLocks()
	{
		Play(60f);
		SurchauffeBar bar = SurchauffeBar.Instance;
		GameHud.Instance.SetInCombo();
		Tap();
		// In combo the first tap leaves the gauge at 0; each of the next three is a miss and adds
		// one.
		Assert.Equal(0, bar.CurrentState);
		for (int i = 0; i < 3; i++) {
			Tap();
		}
		Assert.Equal(3, bar.CurrentState);
		Assert.Equal(3, P.shotsMissed);
		Assert.False(GameHud.Instance.comboBg.gameObject.activeSelf);
		Assert.True(P.lazer.activeSelf);
		// The laser shows at (1, 0, 40) and is off again after 0.6 s, when the gauge has cooled
		// one step.
		Assert.Equal(new Vector3(1, 0, 40), P.lazer.transform.position);
		Host.Run(0.6f);
		Assert.Equal(2, bar.CurrentState);
		Assert.False(P.lazer.activeSelf);
		for (int i = 0; i < 10; i++) {
			Tap();
		}
		// Ten taps from 2 stop at 10, not 12; at 10 the overheat label shows and the gauge holds
		// for a second, then is empty 1.2 s later.
		Assert.Equal(10, bar.CurrentState);
		Assert.True(GameHud.Instance.surchauffeLabel.gameObject.activeSelf);
		Host.Run(1f);
		Assert.Equal(10, bar.CurrentState);
		Host.Run(1.2f);
		Assert.Equal(0, bar.CurrentState);
		Assert.False(GameHud.Instance.surchauffeLabel.gameObject.activeSelf);
	}

	[Fact]
	public void TutorialHoldsTheFirstRoundOnly()
	{
		Fresh();
		Go(MenuBarHud.Instance.PlayClicked);
		Assert.True(P.inTuto && Shown(TutoPopup.Instance));
		// The tutorial holds the round: the timer stays at 0 and taps do not heat the gauge until
		// HideTuto; after Relaunch it is not shown again.
		Assert.Equal(0f, P.timer.secondes);
		Tap();
		Tap();
		Assert.Equal(0, SurchauffeBar.Instance.CurrentState);
		TutoPopup.Instance.HideTuto();
		Assert.False(P.inTuto || Hm.HasActivePopups());
		Host.Run(1f);
		Assert.InRange(P.timer.secondes, 0.9f, 1.1f);
		Relaunch();
		Go(MenuBarHud.Instance.PlayClicked);
		Assert.False(P.inTuto || Shown(TutoPopup.Instance));
		Assert.InRange(P.timer.secondes, 0.9f, 1.1f);
	}

	[Fact]
	public void GoldLabelsGiveAnimatedSpendClampedAndAfford()
	{
		Fresh();
		GoldManager g = GoldManager.Instance;
		g.GiveGold(100);
		Assert.Equal("100", g.goldLabels[0].text);
		g.GiveGoldWithAnim(100);
		// CanAfford already counts the animated 100 while the label is still counting through 101
		// to 199.
		Assert.True(g.CanAfford(200));
		Host.Run(1f);
		Assert.InRange(int.Parse(g.goldLabels[0].text), 101, 199);
		Host.Run(1.2f);
		Assert.Equal("200", g.goldLabels[1].text);
		g.RemoveGold(250);
		// Spending 250 of 200 clamps gold at 0 but records the whole 250 as spent.
		Assert.Equal(new[] { 0, 250 }, new[] { g.GetGoldNumber(), g.AllGoldSpent.val });
		Assert.Equal("0", g.goldLabels[0].text);
		Assert.False(g.CanAfford(1));
	}

	[Fact]
	public void RewardedVideoOnResultsPaysFiftyWhenFinishedAndHidesItsButton()
	{
		Play(1f);
		Host.Run(1.5f);
		GameOverHud r = GameOverHud.Instance;
		Assert.True(r.videoButton.activeSelf);
		int before = GoldManager.Instance.GoldAmount.val;
		r.GoodJobUnityAdsResult(ShowResult.Skipped);
		// A skipped video hides the button and pays nothing; VideoButtonClicked then pays 50.
		Assert.False(r.videoButton.activeSelf);
		Assert.Equal(before, GoldManager.Instance.GoldAmount.val);
		r.VideoButtonClicked();
		Assert.Equal(before + 50, GoldManager.Instance.GoldAmount.val);
	}
}
