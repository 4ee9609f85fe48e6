/*
 * Handles menu buttons for sharing, other games, newsletter, privacy page, leaderboards and rating
 * prompts, passing each to PluginScript and analytics. One instance survives scene loads through a
 * lazily found singleton. Most handlers play a click sound and do their work in the callback
 * handed to the sound player, with the locked flag blocking further taps until that callback runs.
 */
using System;
using UnityEngine;

public class PluginUtils : MonoBehaviour
{
	
	static PluginUtils instance;

	/// <summary>
	/// Set by a handler on entry and cleared at the end of its sound callback; while it is set, the
	/// other locked handlers return at once.
	/// </summary>
	[HideInInspector] public bool locked;

	public RefAudioClip sfx_menu_click;

	public PlayerPreferenceBool ask4Rate_never;
	
	public static PluginUtils shared {
		get {
			if (instance == null) {
				// Found on first access and then cached; it is null if no PluginUtils is in the
				// scene.
				instance = FindObjectOfType<PluginUtils>();
			}
			return instance;
		}
	}
	
	public void Awake() {
		// The first instance persists across scene loads; any later one removes only this
		// component, not its GameObject.
		if (PluginUtils.shared == this) {
			DontDestroyOnLoad(this);
		} else {
			Destroy(this);
		}
	}

	#region Contact

	[default_translation_key("app_name")]
	public TranslatedString app_name;
	
	[default_translation_key("res_share")]
	public TranslatedString res_share;
	
	[default_translation_key("share_subject")]
	public TranslatedString share_subject;
	
	[default_translation_key("share_title")]
	public TranslatedString share_title;
	
	public void OnFacebook() {
		if (locked)
			return;
		locked = true;
		sfxButton(delegate {
			if (PluginScript.Instance) {
				PluginScript.Instance.track("Facebook");
				PluginScript.Instance.submitAchievement(facebookAchievment);
				PluginScript.Instance.showMagmaFacebook();
			}
			locked = false;
		});
	}

	[achievment]
	public string facebookAchievment;
	
	public void OnAppofDayClicked ()
	{
		if (locked)
			return;
		locked = true;
		sfxButton(delegate {
			FindObjectOfType<AppOfTheDayU5>().Clicked();
			locked = false;
		});
	}
	
	[achievment]
	public string moreGamesAchievment;
	
	public void OnMoreGames ()
	{
		if (locked)
			return;
		locked = true;
		sfxButton(delegate {
			PluginScript.Instance.showMoreGames();
			PluginScript.Instance.track ("MoreGames");
			PluginScript.Instance.submitAchievement(moreGamesAchievment);
			locked = false;
		});
	}
	
	public void OnOtherGames ()
	{
		if (locked)
			return;
		locked = true;
		sfxButton(delegate {
			PluginScript.Instance.showOtherGames();
			PluginScript.Instance.track ("OtherGames");
			PluginScript.Instance.submitAchievement(moreGamesAchievment);
			locked = false;
		});
	}
	
	[achievment]
	public string shareAchievment;
	
	public void OnShare ()
	{
		if (locked)
			return;
		locked = true;
		sfxButton(delegate {
			PluginScript.Instance.track ("Share");
			PluginScript.Instance.submitAchievement(shareAchievment);

			string appname = app_name.str;
			string txtshare = res_share.str;
			// The share text template takes the app name for %1s and the share link from
			// PluginScript for %2s.
			txtshare = txtshare.Replace("%1s",appname);
			txtshare = txtshare.Replace("%2s",PluginScript.Instance.googlshare);
			Debug.Log(txtshare);
			PluginScript.Instance.share(txtshare,share_subject.str.Replace("%1s",appname),share_title.str.Replace("%1s",appname), PluginScript.Instance.googlshare);
			locked = false;
		});
	}

	public void OnNewsletter ()
	{
		if (locked)
			return;
		locked = true;
		PluginScript.Instance.track("NewsLetter");
		// The URL is read when tapped, before the click sound, and captured by the callback.
		string url = PluginScript.Instance.newsletterURl;
		Debug.Log("URL="+url);
		sfxButton(delegate {
			Application.OpenURL(url);
			locked = false;
		});
	}

	public void OnPrivacy() {
		if (locked)
			return;
		locked = true;
		PluginScript.Instance.track("privacyPolicy");
		sfxButton(delegate {
			Application.OpenURL("http://www.studio.example/privacypolicy/");
			locked = false;
		});
	}

	public void GameCenter() {
		if (locked)
			return;
		locked = true;
		sfxButton(delegate {
			PluginScript.Instance.track("GameCenter");
			PluginScript.Instance.showLeaderboardAchievements();
			locked = false;
		});
	}

	#endregion

	#region Ask4Rate

	public void Ask4RateYes() {
		if (locked)
			return;
		locked = true;
		// Analytics are reported immediately with the current never-ask flag, while the store
		// rating waits for the sound callback.
		CommonAnalytics.Ask4RateYes(ask4Rate_never.val);
		sfxButton(delegate {
			PluginScript.Instance.rate();
			Ask4RateYesEvent.Invoke();
			locked = false;
		});
	}
	[HeaderAttribute("Ask4Rate")]
	public UnityEngine.UI.Button.ButtonClickedEvent Ask4RateYesEvent;

	/// <summary>
	/// Unlike the other handlers, this one neither checks nor sets locked and plays no sound.
	/// </summary>
	public void Ask4RateNo() {
		CommonAnalytics.Ask4RateNo(ask4Rate_never.val);
		Ask4RateNoEvent.Invoke();
	}
	public UnityEngine.UI.Button.ButtonClickedEvent Ask4RateNoEvent;

	/// <summary>
	/// Plays the menu click through SoundEventManager and passes it the action; every locked
	/// handler relies on that action to clear locked.
	/// </summary>
	private void sfxButton(Action a) {
		SoundEventManager.I.Play(sfx_menu_click, a);
	}
	#endregion
}
