/*
 * Switches between the game's full-screen Hud panels and keeps a stack of popups. Show hides the
 * current Hud and, after TransitionDuration, ShowSecondPart picks the Hud for the requested
 * screen, shows it and sets the menu bar and banner ad. After a further 1.1 × TransitionDuration,
 * EndAnimating clears Animating and re-enables the menu bar buttons. While Animating is set, Show
 * ignores every screen except Continue and GoodJob, and Escape is not handled. Popups are appended
 * to activePopups with rising canvas sorting orders. Escape hides the top popup or steps back from
 * the current screen.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class HudManager : MonoBehaviour {

	#region instance
	private static HudManager _instance;

	public static HudManager Instance
	{
		get { return _instance; }
	}
	#endregion


	[HideInInspector]
	public AllScreens current;
	[HideInInspector]
	public Hud currentHud;

	public Hud MenuBar;

	public Hud Home;
	public Hud QG;
	public Hud Shop;
	public Hud Facebook;
	public Hud Settings;
	public Hud Ingame;
	public Hud IngamePro;
	public Hud Pause;
	public Hud GoodJob;
	public Hud Quit;
	public Hud Continue;

	public PlayerPreferenceBool useProHud;
	public PlayerPreferenceBool isFirstLaunch;

	public MessagePopup messagePopupPrefab;
	public MessagePopup missionpopupPrefab;
	public MessagePopup statPopup;
	public MessagePopup tutoPopup;
	public MessagePopup helpPopup;

	public Button MenubarBack;
	public Button MenubarQg;
	public Button MenubarShop;
	public Button MenubarFacebook;

	/// <summary>
	/// The first popup gets this sorting order and each stacked popup gets one more, so the newest
	/// draws on top. For example, with two popups open the third gets 7.
	/// </summary>
	private int FirstPopupZorder = 5;

	/// <summary>
	/// Holds the target screen between Show and the delayed ShowSecondPart.
	/// </summary>
	AllScreens screenToShow;
	public bool Animating;

	List<MessagePopup> activePopups;


	void Awake ()
	{
		// A duplicate destroys its own component and GameObject; the first instance stays.
		if (HudManager._instance != null && HudManager._instance != this) {
			Destroy(this);
			Destroy(this.gameObject);
			return;
		}
		else {
			HudManager._instance = this;
		}
	}



	// Use this for initialization
	void Start ()
	{
		initUnityAds(false);

		current = AllScreens.Home;
		Home.Show();
		currentHud = Home;

		// The key and default are set here, before the first read of val just below.
		useProHud.key = "useProHud";
		useProHud.defaultValue = false;
		// The Yes image of each pro-HUD toggle is highlighted when the setting is on, and the No
		// image when it is off. The pause menu reuses the colours from SettingsHud.
		SettingsHud.Instance.proHudNoImg.color = (useProHud.val) ? SettingsHud.Instance.Unselected : SettingsHud.Instance.Selected;
		SettingsHud.Instance.proHudYesImg.color = (useProHud.val) ? SettingsHud.Instance.Selected : SettingsHud.Instance.Unselected;
		PauseHud.Instance.proHudNoImg.color = (useProHud.val) ? SettingsHud.Instance.Unselected : SettingsHud.Instance.Selected;
		PauseHud.Instance.proHudYesImg.color = (useProHud.val) ? SettingsHud.Instance.Selected : SettingsHud.Instance.Unselected;


		// Update and the popup methods read this list. Unity runs Start before the first Update,
		// so the list exists before Escape is handled.
		activePopups = new List<MessagePopup>();

		// The flag is cleared first, so the Google Play Games login runs only on the first launch.
		if (isFirstLaunch.val) {
			isFirstLaunch.val = false;
			PluginScript.Instance.GPGSLogin();
		}
	}

	/// <summary>
	/// Leaving the app in the middle of a game pauses it through whichever in-game HUD the
	/// useProHud setting selects.
	/// </summary>
	void OnApplicationPause (bool pauseStatus)
	{
		if (current == AllScreens.Ingame) {
			if (useProHud.val) {
				GameProHud.Instance.PauseClicked(true);
			}
			else {
				GameHud.Instance.PauseClicked(true);
			}
		}
	}

	// Update is called once per frame
	void Update ()
	{
		if (Animating == false && Input.GetKeyDown(KeyCode.Escape)) {
			SoundManager.ins.PlayMenuBack();
			if (activePopups.Count > 0) {
				// During the tutorial, Escape closes the tutorial popup rather than the top of the
				// stack.
				if (Player.Instance.inTuto) {
					TutoPopup.Instance.HideTuto();
				}
				else {
					activePopups[activePopups.Count -1].Hide();
				}
			}
			else {
				switch (current) {
				case AllScreens.Home:
					Show(AllScreens.Quit);
					break;
				case AllScreens.Quit:
					Show(AllScreens.Home);
					break;
				case AllScreens.Facebook:
					Show(AllScreens.Home);
					break;
				case AllScreens.Qg:
					Show(AllScreens.Home);
					break;
				case AllScreens.Shop:
					Show(AllScreens.Home);
					break;
				case AllScreens.Ingame:
					if (useProHud.val) {
						GameProHud.Instance.PauseClicked(true);
					}
					else {
						GameHud.Instance.PauseClicked(true);
						}
					break;
				// Escape on the pause screen resumes sound, the bar and the player directly,
				// without going through Show.
				case AllScreens.Pause:
					SoundManager.ins.UnDropVolumeAfterPause();
					SurchauffeBar.Instance.UnPause();
					Player.Instance.UnPause();
					break;
				case AllScreens.Settings:
					Show(AllScreens.Home);
					break;
				case AllScreens.Continue:
					ContinueHud.Instance.SkipClicked();
					break;
				case AllScreens.GoodJob:
					Show(AllScreens.Qg);
					break;
				}
			}
		}
	}

	public void Show (AllScreens screen)
	{
		// Continue and GoodJob may interrupt a running transition. Asking for the screen already
		// shown does nothing.
		if (Animating &&  screen != AllScreens.Continue && screen != AllScreens.GoodJob) {
			return;
		}
		if (current == screen) {
			return;
		}
		// Back is locked, and only the menu button for the target screen stays interactable until
		// EndAnimating.
		MenubarBack.interactable 		= false;
		MenubarFacebook.interactable 	= (screen == AllScreens.Facebook);
		MenubarQg.interactable 			= (screen == AllScreens.Qg);
		MenubarShop.interactable 		= (screen == AllScreens.Shop);
		Animating = true;
		currentHud.Hide();
		screenToShow = screen;
		// Invoke looks the method up by its name, so renaming ShowSecondPart or EndAnimating
		// breaks the transition without a compile error.
		Invoke("ShowSecondPart", ValuesManager.Instance.TransitionDuration);
	}

	void ShowSecondPart ()
	{
		current = screenToShow;
		switch (current) {
		case AllScreens.Home:
			currentHud = Home;
			break;
		case AllScreens.Qg:
			currentHud = QG;
			break;
		case AllScreens.Shop:
			currentHud = Shop;
			break;
		case AllScreens.Facebook:
			currentHud = Facebook;
			break;
		case AllScreens.Settings:
			currentHud = Settings;
			break;
		case AllScreens.Ingame:
			if (useProHud.val) {
				currentHud = IngamePro;
			}
			else {
				currentHud = Ingame;
			}
			break;
		case AllScreens.Pause:
			currentHud = Pause;
			break;
		case AllScreens.GoodJob:
			currentHud = GoodJob;
			break;
		case AllScreens.Quit:
			currentHud = Quit;
			break;
		case AllScreens.Continue:
			currentHud = Continue;
			break;
		}
		currentHud.Show();
		SoundManager.ins.PlayNextScreen();

		// The menu bar is visible only on Qg, Facebook, Shop and GoodJob.
		if (screenToShow != AllScreens.Qg && screenToShow != AllScreens.Facebook && screenToShow != AllScreens.Shop && screenToShow != AllScreens.GoodJob) {
			MenuBar.Hide();
		}
		else {
			MenuBar.Show();
		}
		if (currentHud.HasAds) {
			PluginScript.Instance.showPub(0);
		}
		else {
			PluginScript.Instance.hidePub(0);
		}
		// Example: with a TransitionDuration of 0.5, Animating clears 0.55 s after the new Hud
		// appears, which is 1.05 s after Show was called.
		Invoke("EndAnimating", ValuesManager.Instance.TransitionDuration * 1.1f);
	}

	void EndAnimating ()
	{
		Animating = false;
		MenubarBack.interactable 		= true;
		MenubarFacebook.interactable 	= true;
		MenubarQg.interactable 			= true;
		MenubarShop.interactable 		= true;
	}




	public void ShowMessagePopup (string _title, string _message)
	{



		MessagePopup message = Instantiate(messagePopupPrefab);

		// The last argument is true only when no other popup is open.
		message.SetPopup(_title, _message, activePopups.Count == 0);


		// The sorting order is taken from the count before Add, so the first popup gets
		// FirstPopupZorder.
		message.GetComponent<Canvas>().sortingOrder = FirstPopupZorder + activePopups.Count;

		activePopups.Add(message);
		message.Show();
	}
	public void ShowMissionPopup (string _title, string _message, int _gold, int _xp)
	{
		MessagePopup message = Instantiate(missionpopupPrefab);

		message.SetMissionPopup(_title, _message, activePopups.Count == 0, _gold, _xp);

		message.GetComponent<Canvas>().sortingOrder = FirstPopupZorder + activePopups.Count;

		activePopups.Add(message);
		message.Show();
	}

	public void ShowStatPopup ()
	{
		Statpopup.Instance.ShowStat();
		Statpopup.Instance.GetComponent<Canvas>().sortingOrder = FirstPopupZorder + activePopups.Count;
		activePopups.Add(Statpopup.Instance);
		Statpopup.Instance.Show();
	}

	public void ShowRatePopup ()
	{
		// Once the player has chosen never to be asked again, the rate popup is skipped entirely.
		if (AskPopup.Instance.NeverAgain.val) {
			return;
		}
		else {
			AskPopup.Instance.ShowAskRate();
			activePopups.Add(AskPopup.Instance);
			AskPopup.Instance.Show();
		}
	}


	public void ShowGameServicespopup ()
	{

		GameServicesPopup.Instance.ShowGameServices();
		GameServicesPopup.Instance.GetComponent<Canvas>().sortingOrder = FirstPopupZorder + activePopups.Count;
		activePopups.Add(GameServicesPopup.Instance);
		GameServicesPopup.Instance.Show();
	}

	public bool HasActivePopups ()
	{
		return activePopups.Count > 0;
	}

	/// <summary>
	/// Pops the top popup whenever one is hidden, during a transition too.
	/// </summary>
	public void RemoveOnePopup ()
	{
		// A popup must be on the stack; with an empty list, RemoveAt(-1) throws
		// ArgumentOutOfRangeException.
		activePopups.RemoveAt(activePopups.Count - 1);
	}

	public void initUnityAds (bool test)
	{
		// On platforms without Unity Ads support, initialization is skipped.
		if (Advertisement.isSupported == false) {
			return;
		}
		Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", test);
	}

	public void ShowTutoPopup ()
	{
		TutoPopup.Instance.GetComponent<Canvas>().sortingOrder = FirstPopupZorder + activePopups.Count;
		activePopups.Add(TutoPopup.Instance);
		TutoPopup.Instance.Show();
	}

	public void HideTutoPopup ()
	{
		tutoPopup.Hide();
	}


	public void ShowHelpPopup ()
	{
		// Opening help is reported as a screen view under this path before the popup is stacked.
		PluginScript.Instance.track("menu/HelpPopup");
		helpPopup.GetComponent<Canvas>().sortingOrder = FirstPopupZorder + activePopups.Count;
		activePopups.Add(helpPopup);
		helpPopup.Show();
	}

	public void SetFeedBack (string str)
	{
		// Feedback text goes to whichever in-game HUD the pro setting selects, matching the choice
		// in ShowSecondPart.
		if (useProHud.val) {
			GameProHud.Instance.SetFeedback(str);
		}
		else {
			GameHud.Instance.SetFeedback(str);
		}
	}
}
