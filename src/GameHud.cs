/*
 * Shows the in-game time, score and distance, a combo marker and a feedback text that lasts one
 * second. Its panels slide in and out over the shared transition length. Other code pushes new
 * values in through the Update and Set methods. PauseClicked hands control to the pause screen.
 * SetOpacity saves a HUD alpha in PlayerPrefs; GameProHud also reads that alpha through Instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameHud : Hud
{
    /// <summary>
    /// The alpha for the listed images and labels. Start loads it from PlayerPrefs with a default
    /// of 1, and GameProHud.SetOpacity reads it.
    /// </summary>
    public float gameHudOpacity;
    private static GameHud _instance;
    
	public Text timeLabel;
	public Text scoreLabel;
	public Text distanceLabel;
	public Text gameOverLabel;
    public Text surchauffeLabel;

    public Image comboBg;
    public Text comboLabel;

    public Text feedbackText;
    private Canvas myCanvas;
    
	public List<GEAnim> animated;
    public List<Image> ChangeMyOpacity;
    public List<Text> ChangeMyOpacityLabels;

	public static GameHud Instance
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
        gameHudOpacity = PlayerPrefs.GetFloat("gameHudOpacity", 1f);
		for (int i = 0; i < animated.Count; i++) {
			animated[i].m_MoveIn.Time = ValuesManager.Instance.TransitionDuration;
			animated[i].m_MoveIn.Delay = 0f;
			animated[i].m_MoveOut.Time = ValuesManager.Instance.TransitionDuration;
			animated[i].m_MoveOut.Delay = 0f;
		}
    }

	// Update is called once per frame
	void Update () {

	}

	public void UpdateDistance(){
		// The distance is cast to int, so 12.9 is shown as 12.
		distanceLabel.text = (int)Player.Instance.distanceTotale+"";
	}
    public void UpdateScore()
    {
		scoreLabel.text = ""+ Player.Instance.Score;
	}

    public void SetInCombo()
    {
        comboBg.gameObject.SetActive(true);
    }
    public void SetNoCombo()
    {
        comboBg.gameObject.SetActive(false);
    }

	public void UpdateTimerDisplay(string str)
    {
		timeLabel.text  = str;
	}

	public void GameOver () {
		HudManager.Instance.Show(AllScreens.GoodJob);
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
        myCanvas.enabled = true;
        for (int i = 0; i < animated.Count; i++)
        {
            animated[i].MoveIn();
        }
	}

    /// <summary>
    /// Nothing happens unless timer.secondes is above 1. A pause that comes from the escape key
    /// does not set touchedSomething.
    /// </summary>
    public void PauseClicked(bool fromEscape=false) {
        if (Player.Instance.timer.secondes > 1f)
        {
            Player.Instance.Pause();
            if(!fromEscape)
                SurchauffeBar.Instance.touchedSomething=true;
            SurchauffeBar.Instance.Pause();
            HudManager.Instance.Show(AllScreens.Pause);
        }
    }

    /// <summary>
    /// Saves o and applies it as the alpha of every listed image and label while keeping their RGB.
    /// For example, 0.5 makes them half transparent.
    /// </summary>
    public void SetOpacity(float o) {

        gameHudOpacity = o;
        PlayerPrefs.SetFloat("gameHudOpacity", gameHudOpacity);

        for (int i = 0; i < ChangeMyOpacity.Count; i++)
        {
            Color c = ChangeMyOpacity[i].color;
            ChangeMyOpacity[i].color = new Color(c.r,c.g,c.b, gameHudOpacity);
        }
        for (int i = 0; i < ChangeMyOpacityLabels.Count; i++)
        {
            Color c = ChangeMyOpacityLabels[i].color;
            ChangeMyOpacityLabels[i].color = new Color(c.r, c.g, c.b, gameHudOpacity);
        }
    }

    public void SetFeedback(string str)
    {
        feedbackText.text = str;
        feedbackText.gameObject.SetActive(true);
        // Cancelling the pending call first restarts the one-second timer, so each new message
        // stays visible for a full second.
        CancelInvoke("EndFeedback");
        Invoke("EndFeedback", 1f);
    }
    void EndFeedback() {
        feedbackText.gameObject.SetActive(false);
    }
}
