/*
 * Screen HUD that slides its animated elements in and out with the shared transition duration, and
 * disables its canvas once the slide-out has had time to finish. Show logs a tracking event and
 * sets the best-score label.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class QGHud : Hud {
	private static QGHud _instance;
	private Canvas myCanvas;
	public List<GEAnim> animated;
	public Text bestScore;
	public static QGHud Instance {
		get { return _instance; }
	}

	void Awake()
	{
		if (_instance != null && _instance != this) {
			Destroy (this);
			Destroy (this.gameObject);
			return;
		} else {
			_instance = this;
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		myCanvas = GetComponent<Canvas>();	
		for(int i = 0 ; i < animated.Count; ++i)
		{
			animated[i].m_MoveIn.Time = ValuesManager.Instance.TransitionDuration;
			animated[i].m_MoveIn.Delay = 0;
			animated[i].m_MoveOut.Time = ValuesManager.Instance.TransitionDuration;
			animated[i].m_MoveOut.Delay = 0;
		}
	}

	public override void Hide()
	{
		for(int i = 0 ; i <  animated.Count; ++i) 
		{
			animated[i].MoveOut();
		}
		Invoke("hideAfterAnim",ValuesManager.Instance.TransitionDuration);
	}
	
	private void hideAfterAnim()
	{
		myCanvas.enabled = false;
	}
	
	public override void Show()
	{
		// The ': %1s' placeholder is removed from the translated text, so the label shows only the
		// caption with no score.
		bestScore.text = TextManager.translate["BestScore"].Replace(": %1s",string.Empty);
		PluginScript.Instance.track("menu/QG");
		myCanvas.enabled = true;
		for(int i = 0 ; i <  animated.Count; ++i) 
		{
			animated[i].MoveIn();
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
