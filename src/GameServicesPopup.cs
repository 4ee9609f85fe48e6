/*
 * Popup for Android game-services sign-in. It shows a connect or disconnect label, and reveals the
 * achievements and leaderboard buttons only while the plugin reports a signed-in state.
 * LoginClicked signs out and resets the view at once. A sign-in only starts the request; the view
 * switches when SetLogin is called later, which HomeHud does from its polling.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameServicesPopup : MessagePopup {
	public Button Login;
	public Button Achievment;
	public Button Leaderboard;
	public Text LoginText;
	public Image HomeImg;
	public Sprite AndroidLoggedin;
	public Sprite AndroidLoggedOut;

	private static GameServicesPopup _instance;
	
	public static GameServicesPopup Instance {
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
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void ShowGameServices()
	{
		// Unlike SetLogin and SetLogout, this path leaves HomeImg's sprite untouched.
		if(AndroidPlugin.GameServices.isSignedIn())
		{
			PluginScript.Instance.track("menu/GameServices/Logged");
			LoginText.text = TextManager.translate["res_google_disconnect"];
			Achievment.gameObject.SetActive(true);
			Leaderboard.gameObject.SetActive(true);
		}
		else
		{
			PluginScript.Instance.track("menu/GameServices/NotLogged");
			LoginText.text = TextManager.translate["res_google_connect"];
			Achievment.gameObject.SetActive(false);
			Leaderboard.gameObject.SetActive(false);
		}
	}
	
	public void HideGameServices()
	{
		Hide();
	}

	public void LoginClicked()
	{
		if(AndroidPlugin.GameServices.isSignedIn())
		{
			PluginScript.Instance.track("menu/GameServices/Logout");
			AndroidPlugin.GameServices.signOut();
			SetLogout();
		}
		else
		{
			PluginScript.Instance.track("menu/GameServices/Login");
			// The result is not awaited here, so the label stays on connect until SetLogin runs.
			AndroidPlugin.GameServices.signIn();
		}
	}
	
	public void AchievementClicked()
	{PluginScript.Instance.track("menu/GameServices/Achievments");
		AndroidPlugin.GameServices.Achievements.show();
	}

	public void LeaderBoardClicked()
	{
		PluginScript.Instance.track("menu/GameServices/Leaderboard");
		AndroidPlugin.GameServices.Leaderboards.showAll();
	}

	/// <summary>
	/// HomeHud calls this when it finds the player signed in, including from its repeating
	/// three-second check.
	/// </summary>
	public void SetLogin()
	{
		LoginText.text = TextManager.translate["res_google_disconnect"];
		Achievment.gameObject.SetActive(true);
		Leaderboard.gameObject.SetActive(true);
		HomeImg.sprite = AndroidLoggedin;
	}
	
	public void SetLogout()
	{
		LoginText.text = TextManager.translate["res_google_connect"];
		Achievment.gameObject.SetActive(false);
		Leaderboard.gameObject.SetActive(false);
		HomeImg.sprite = AndroidLoggedOut;
	}
}
