/*
 * Base popup used by the other popups. It fills the title, message and optional reward texts,
 * scales its animated elements in on Show and out on Hide, and disables its canvas once the
 * scale-out duration has passed. Hide also tells HudManager that one popup is gone and, when
 * destroyme is set, destroys the object five seconds later.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MessagePopup : MonoBehaviour {

public Text title;
public Text message;
public Text goldGain;
public Text XpGain;
public GameObject filter;
public Canvas myCanvas;
public List<GEAnim> animated;

	public bool destroyme = true;
	// Use this for initialization
	void Start () {
		
		if(myCanvas == null)
		{
			myCanvas = GetComponent<Canvas>();
		}		
		
		for(int i = 0 ; i < animated.Count; ++i)
		{
			animated[i].m_ScaleIn.Time = ValuesManager.Instance.TransitionDuration;
			animated[i].m_ScaleIn.Delay = 0;
			animated[i].m_ScaleOut.Time = ValuesManager.Instance.TransitionDuration;
			animated[i].m_ScaleOut.Delay = 0;
		}
	}

	void Update () 
	{
	}

	public void SetPopup(string _title, string _message, bool _showFilter)
	{
		title.text = _title;
		message.text = _message;
		filter.SetActive(_showFilter);
	}

	public void SetMissionPopup(string _title, string _message, bool _showFilter,int _gold,int _xp)
	{
		title.text = _title;
		message.text = _message;
		goldGain.text = "+ "+ _gold;
		XpGain.text = "+ "+ _xp;
		filter.SetActive(_showFilter);
	}

	public void Show()
	{
		if(myCanvas == null)
		{
			myCanvas = GetComponent<Canvas>();
		}
		// The canvas is enabled before the scale-in so the animation is visible.
		myCanvas.enabled = true;
		for(int i = 0 ; i <  animated.Count; ++i) 
		{
			// Timings are set again on each Show and Hide, so they hold even when this class's
			// Start has not run first.
			animated[i].m_ScaleIn.Time = ValuesManager.Instance.TransitionDuration;
			animated[i].m_ScaleIn.Delay = 0;
			animated[i].Anim_In_Scale();
		}
		SoundManager.ins.PlayPopupOpen();
	}

	public void Hide()
	{
		HudManager.Instance.RemoveOnePopup();
		if(destroyme)
		{
			// The object is removed five seconds later, which gives the scale-out time to run when
			// TransitionDuration is shorter.
			Destroy(this.gameObject,5f);
		}
		for(int i = 0 ; i <  animated.Count; ++i) 
		{
				animated[i].m_ScaleOut.Time = ValuesManager.Instance.TransitionDuration;
				animated[i].m_ScaleOut.Delay = 0;
			animated[i].Anim_Out_Scale();
		}
		Invoke("hideAfterAnim",ValuesManager.Instance.TransitionDuration);
		SoundManager.ins.PlayPopupClose();
	}

	private void hideAfterAnim()
	{
		myCanvas.enabled = false;
	}
}
