// Stand-in for the native plug-in bridge and the platform services behind it (tracking, sharing, rating, store and social pages, game services sign-in, banner ads, app of the day): each call is logged with its arguments.
using UnityEngine;

public class PluginScript : MonoBehaviour
{
	private static PluginScript _instance;
	public static PluginScript Instance { get { return _instance; } }

	public string googlshare = "https://play.example.com/store/apps/details?id=game";
	public string minipage = "https://minipage.example.com/game";
	public string newsletterURl = "https://newsletter.example.com/subscribe";

	public bool bannerShown;

	void Awake()
	{
		_instance = this;
	}

	public void track(string page) { Debug.Log("PluginScript.track " + page); }

	public void submitAchievement(string id) { Debug.Log("PluginScript.submitAchievement " + id); }

	public void share(string text, string subject, string title, string link)
	{
		Debug.Log("PluginScript.share " + text + " | " + subject + " | " + title + " | " + link);
	}

	public void rate() { Open("rate", googlshare); }

	public void showMoreGames() { Open("showMoreGames", "https://games.example.com/more"); }

	public void showOtherGames() { Open("showOtherGames", "https://games.example.com/other"); }

	public void showDrarevioFacebook() { Open("showDrarevioFacebook", "https://social.example.com/studio"); }

	public void showMagmaFacebook() { Open("showMagmaFacebook", "https://social.example.com/publisher"); }

	public void showLeaderboardAchievements()
	{
		Debug.Log("PluginScript.showLeaderboardAchievements");
		AndroidPlugin.GameServices.Leaderboards.showAll();
	}

	public void GPGSLogin()
	{
		Debug.Log("PluginScript.GPGSLogin");
		AndroidPlugin.GameServices.signIn();
	}

	public void showPub(int type)
	{
		Debug.Log("PluginScript.showPub " + type);
		bannerShown = true;
	}

	public void hidePub(int type)
	{
		Debug.Log("PluginScript.hidePub " + type);
		bannerShown = false;
	}

	public void startAsk4Rate() { Debug.Log("PluginScript.startAsk4Rate"); }

	private void Open(string call, string url)
	{
		Debug.Log("PluginScript." + call);
		Application.OpenURL(url);
	}
}

public static class AndroidPlugin
{
	public static class GameServices
	{
		private static bool signedIn;

		public static bool isSignedIn() { return signedIn; }

		public static void signIn()
		{
			Debug.Log("GameServices.signIn");
			signedIn = true;
		}

		public static void signOut()
		{
			Debug.Log("GameServices.signOut");
			signedIn = false;
		}

		public static class Achievements
		{
			public static void show() { Debug.Log("GameServices.Achievements.show"); }
		}

		public static class Leaderboards
		{
			public static void showAll() { Debug.Log("GameServices.Leaderboards.showAll"); }
		}
	}
}

public static class CommonAnalytics
{
	public static void Ask4RateYes(bool never) { Debug.Log("CommonAnalytics.Ask4RateYes " + never); }

	public static void Ask4RateNo(bool never) { Debug.Log("CommonAnalytics.Ask4RateNo " + never); }
}

public class AppOfTheDayU5 : MonoBehaviour
{
	public void Clicked()
	{
		Debug.Log("AppOfTheDayU5.Clicked");
		Application.OpenURL("https://appoftheday.example.com/");
	}
}
