/*
 * A second in-game HUD with the same labels, combo marker, feedback text, pause handling and slide
 * transitions as GameHud, kept as its own singleton. SetOpacity takes its alpha from
 * GameHud.Instance.gameHudOpacity, not from its parameter. That value is saved and loaded by
 * GameHud, so GameHud must exist before SetOpacity is called.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameProHud : Hud
{
    private static GameProHud _instance;
    
	public Text timeLabel;
	public Text scoreLabel;
	public Text distanceLabel;
	public Text gameOverLabel;
    public Text surchauffeLabel;

    public Image comboBg;
    public Text comboLabel;

    private Canvas myCanvas;
    
	public List<GEAnim> animated;
    public Text feedbackText;
    public List<Image> ChangeMyOpacity;
    public List<Text> ChangeMyOpacityLabels;

	public static GameProHud Instance
	{
		get
		{			
			return _instance;
		}
	}
	
	/// <summary>
	/// A later copy destroys its own component and GameObject, so Instance stays the first one.
	/// </summary>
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
		// The cached canvas is turned on by Show and off by hideAfterAnim. The tweens use the
		// shared transition length with no delay.
		myCanvas = GetComponent<Canvas>();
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
		// The distance is cast to int before display, so 7.6 is shown as 7.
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
    /// Does nothing until timer.secondes is above 1. A pause from the escape key does not set
    /// touchedSomething.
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

    public void SetOpacity(float o) {

        // Keeps each element's RGB and replaces only its alpha with the value stored in GameHud.
        for (int i = 0; i < ChangeMyOpacity.Count; i++)
        {
            Color c = ChangeMyOpacity[i].color;
            ChangeMyOpacity[i].color = new Color(c.r, c.g, c.b, GameHud.Instance.gameHudOpacity);
        }
        for (int i = 0; i < ChangeMyOpacityLabels.Count; i++)
        {
            Color c = ChangeMyOpacityLabels[i].color;
            ChangeMyOpacityLabels[i].color = new Color(c.r, c.g, c.b, GameHud.Instance.gameHudOpacity);
        }
    }
    public void SetFeedback(string str)
    {
        feedbackText.text = str;
        feedbackText.gameObject.SetActive(true);
        // Restarting the timer keeps the newest message on screen for a full second.
        CancelInvoke("EndFeedback");
        Invoke("EndFeedback", 1f);
    }
    void EndFeedback() {
        feedbackText.gameObject.SetActive(false);
    }
}
