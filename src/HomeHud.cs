/*
 * Home screen HUD. On its first Start it counts launches and asks HudManager for the rate popup on
 * every tenth launch. Show and Hide slide its animated elements in and out using the shared
 * transition duration. Show also syncs the game-services popup with the sign-in state and, while
 * signed out, keeps polling every three seconds. Menu buttons log a tracking event and bump a
 * stored counter where one exists; the share, social-page and newsletter actions are deferred by
 * half a second through coroutines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HomeHud : Hud {
	private static HomeHud _instance;
	private Canvas myCanvas;
	public List<GEAnim> animated;
	public static HomeHud Instance {
		get { return _instance; }
	}

	public PlayerPreference facebookAch;
	public PlayerPreference shareAch;
	public PlayerPreference moreGameAch;
	public PlayerPreference nbLaunch;

	private bool launched = false;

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
		if(!launched)
		{
			PluginScript.Instance.startAsk4Rate();
			nbLaunch.val++;
			// nbLaunch was just incremented, so launches 10, 20 and 30 show the popup while 9 or
			// 11 do not; the > 0 check keeps a count of zero out.
			if(nbLaunch.val > 0 && nbLaunch.val%10 == 0)
			{
				HudManager.Instance.ShowRatePopup();
			}
			launched = true;
		}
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
		// The canvas is switched off only after the move-out animation has had its full duration.
		Invoke("hideAfterAnim",ValuesManager.Instance.TransitionDuration);
	}

	private void hideAfterAnim()
	{
		myCanvas.enabled = false;
	}

	public override void Show()
	{
		PluginScript.Instance.track("menu/Home");
		if(myCanvas == null)
		{
			myCanvas = GetComponent<Canvas>();
		}
		myCanvas.enabled = true;
		for(int i = 0 ; i <  animated.Count; ++i) 
		{
			animated[i].MoveIn();
		}

		if (AndroidPlugin.GameServices.isSignedIn()) {
			GameServicesPopup.Instance.SetLogin();
		} else {
			GameServicesPopup.Instance.SetLogout();
			// Checklogin reschedules itself every three seconds and stops only once the plugin
			// reports a sign-in.
			Invoke("Checklogin",3f);
		}
	}

	private void Checklogin()
	{
		if (AndroidPlugin.GameServices.isSignedIn()) {
			GameServicesPopup.Instance.SetLogin();
		} else {
			Invoke("Checklogin",3f);
		}
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void PlayClicked()
	{
		HudManager.Instance.Show(AllScreens.Qg);
	}

	public void GameServicesClicked(){
		HudManager.Instance.ShowGameServicespopup();
	}

	public void SettingsClicked()
	{
		HudManager.Instance.Show(AllScreens.Settings);
	}

	public void MoreGameClicked()
	{
		PluginScript.Instance.track("menu/Home/MoreGameClicked");
		moreGameAch.val++;
		PluginScript.Instance.showMoreGames ();
	}

	public void FacebookClicked()
	{
		PluginScript.Instance.track("menu/Home/FacebookClicked");
		facebookAch.val++;
		StartCoroutine(goFb());
	}

	private IEnumerator goFb()
	{
		yield return new WaitForSeconds(0.5f);
		PluginScript.Instance.showDrarevioFacebook ();
	}

	public void ShareClicked()
	{
		PluginScript.Instance.track("menu/Home/ShareClicked");
		shareAch.val++;
		StartCoroutine(goShare());
	}
	
	private IEnumerator goShare()
	{
		yield return new WaitForSeconds(0.5f);
		// %1s is replaced by the translated app name and %2s by the plugin's share link.
		string share = TextManager.translate["res_share"].Replace("%1s",TextManager.translate["app_name"]).Replace("%2s",PluginScript.Instance.googlshare);
		PluginScript.Instance.share(share ,TextManager.translate["app_name"],TextManager.translate["app_name"], PluginScript.Instance.minipage);
	}

	public void NewsLetterClicked()
	{
		PluginScript.Instance.track("menu/Home/NewsLetterClicked");
		StartCoroutine(goNews());
	}
	
	private IEnumerator goNews()
	{
		yield return new WaitForSeconds(0.5f);
		string platform = "Android";
		string  url = "http://m.publisher.example/redir.aspx?quid=nl&os=" + platform + "&source=RailShooter";
		Application.OpenURL(url);
	}

}
