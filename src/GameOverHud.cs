/*
 * Fills and shows the end-of-run screen: distance, score and best score, the gold and experience
 * earned, and a rewarded video button when an ad is ready. Show works out the gains at once so
 * they can be displayed, but only queues them with GoldManager and RankManager. LateUpdate hands
 * them out once no popup is active, so popups raised during Show can come first. Show also ends
 * the game, switches to menu sounds and every fifth game from 10 on asks for a rating. A finished
 * video adds 50 gold.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class GameOverHud : Hud {
	
	private static GameOverHud _instance;
	private Canvas myCanvas;
	
	public Text distanceLabel;
	public Text scoreLabel;
	public Text bestScoreLabel;
	public Text goldGainLabel;
	public Text xpGainLabel;

    public GameObject videoButton;
    public List<GEAnim> animated;

    /// <summary>
    /// Set by Show and cleared by LateUpdate once the queued gold and experience have been given.
    /// </summary>
    private bool waitingForMissionPopupToGiveRewards = false;

	public static GameOverHud Instance
	{
		get
		{			
			return _instance;
		}
	}
	
	void Awake()
	{
		if (_instance != null && _instance != this)
		{
			Destroy(this);
			Destroy(this.gameObject);
			return;
		}
		_instance = this;		
	}
    void Start() { 
		myCanvas = GetComponent<Canvas>();
		for (int i = 0; i < animated.Count; i++) {
			animated[i].m_MoveIn.Time = ValuesManager.Instance.TransitionDuration;
			animated[i].m_MoveIn.Delay = 0f;
			animated[i].m_MoveOut.Time = ValuesManager.Instance.TransitionDuration;
			animated[i].m_MoveOut.Delay = 0f;
		}
    }

    public void ReplayClicked()
    {
        Player.Instance.Reset();
        HudManager.Instance.Show(AllScreens.Ingame);
    }

	public override void Hide () {
		for (int i = 0; i < animated.Count; i++) {
			animated[i].MoveOut ();
		}
		Invoke ("hideAfterAnim", ValuesManager.Instance.TransitionDuration);
	}

	void hideAfterAnim () {
		myCanvas.enabled = false;
	}

	public override void Show () {
        bool videoReady = Advertisement.isReady(null);
        if (videoReady)
        {
            PluginScript.Instance.track("game/GoodJob/VideoReady");
        } else {
            PluginScript.Instance.track("game/GoodJob/NoVideoReady");
        }
        videoButton.SetActive(videoReady);

        // Each label comes from a translated template whose "%1s" is replaced by the value.
        distanceLabel.text = TextManager.translate["DistanceGoodJob"].Replace("%1s", "" + (int) Player.Instance.distanceTotale);
        scoreLabel.text = TextManager.translate["ScoreGoodJob"].Replace("%1s", "" + Player.Instance.Score);
        bestScoreLabel.text = TextManager.translate["BestScore"].Replace("%1s","" + Player.Instance.bestScore.val);
        
		// This is integer division: a score of 250 gives 2 gold, and any score under 100 gives
		// none.
		int goldGain = Player.Instance.Score/100;
        GoldManager.Instance.AddGoldToGive(goldGain);
        Player.Instance.CheckMissionSuccess();
		// GetGoldGain is read after CheckMissionSuccess, so the label shows the total queued by
		// that point, not only goldGain.
		goldGainLabel.text = "+ "+GoldManager.Instance.GetGoldGain();

        int xpGain = Player.Instance.Score;
        RankManager.Instance.AddXpToGive(xpGain);
        xpGainLabel.text = "+ "+RankManager.Instance.GetXpGain();

        waitingForMissionPopupToGiveRewards = true;

        myCanvas.enabled = true;

        Player.Instance.EndGame();
        SoundManager.ins.SetGameMusicState(-1, true);
        SoundBank.Instance.StopGame();
        SoundBank.Instance.PlayMenu();
        Player.Instance.SetGameColorState(0,true);

        for (int i = 0; i < animated.Count; i++) {
			animated[i].MoveIn ();
		}

        // The rate popup appears at games 10, 15, 20 and so on; game 5 fails the greater-than-5
        // test.
        if (Player.Instance.gameCount.val > 5 && Player.Instance.gameCount.val % 5 == 0)
        {
            HudManager.Instance.ShowRatePopup();
        }
    }

    public void GoHome() {
        Player.Instance.isInGame = false;
        HudManager.Instance.Show(AllScreens.Home);
    }
    //give all rewards (gold + xp) at the last moment, though we need to know the gain asap to display it on screen
    void LateUpdate()
    {
        // Runs only once per Show, because the flag is cleared before anything is given.
        if (waitingForMissionPopupToGiveRewards && !HudManager.Instance.HasActivePopups())
        {
            waitingForMissionPopupToGiveRewards = false;
            GoldManager.Instance.GiveGoldToGive();
            RankManager.Instance.GiveXp(RankManager.Instance.GetXpGain());
        }
    }

    public void VideoButtonClicked()
    {
        ShowOptions options = new ShowOptions();
        options.pause = true;
        options.resultCallback = GoodJobUnityAdsResult;
        PluginScript.Instance.track("unityads/GoodJob/clicked");
        Advertisement.Show("", options);
    }
    public void GoodJobUnityAdsResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Failed:
                PluginScript.Instance.track("unityads/GoodJob/failed");
                break;
            case ShowResult.Skipped:
                PluginScript.Instance.track("unityads/GoodJob/skipped");
                break;
            case ShowResult.Finished:
                PluginScript.Instance.track("unityads/GoodJob/success");
                // Only a finished video gives the 50 gold; a failed or skipped one is only logged.
                GoldManager.Instance.GiveGoldWithAnim(50);
                break;
        }
        // The button is hidden after any result, so at most one video can be watched per Show.
        videoButton.SetActive(false);
    }
}
