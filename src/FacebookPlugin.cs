/*
 * Serves as the single long-lived entry point to the Facebook SDK. Awake keeps one instance and
 * starts FB.Init, and each public call builds a FacebookAction subclass from the caller's
 * arguments and callbacks, then runs its Execute at once. Results arrive later through the success
 * or fail delegate, and either may be null. Screenshot sharing is split across two calls that
 * share lastScreenShotName, so TakeScreenshot must run before SendScreenshot.
 */
using UnityEngine;
using Facebook;
using System.Collections.Generic;

public class FacebookPlugin : MonoBehaviour {

    /// <summary>
    /// Holds the name given to the latest TakeScreenshot call. It is null until that call, and
    /// SendScreenshot forwards whatever it holds.
    /// </summary>
    private string lastScreenShotName;
    /// <summary>
    /// Set by the first Awake and null until that component has awoken, so Instance, and
    /// GetPicture's coroutine start that uses it, need this component present in a loaded scene.
    /// </summary>
    private static FacebookPlugin instance;
    public static FacebookPlugin Instance
    {
        get
        {
            return instance;
        }
    }

    public bool isConnected
    {
        get
        {
            return FB.IsLoggedIn;
        }
    }

    public string UserID
    {
        get
        {
            return FB.UserId;
        }
    }

    void Awake()
    {
        // A second copy, such as one made when the scene holding this object loads again, destroys
        // itself and its GameObject. It returns before initFacebook, so FB.Init runs only for the
        // surviving instance.
        if (instance != null && instance != this)
        {
            Destroy(this);
            Destroy(gameObject);
            return;
        }
        instance = this;
        // Keeps the component alive across scene loads so Instance stays valid.
        DontDestroyOnLoad(this);
        initFacebook();
    }

    private void initFacebook()
    {
        FB.Init(OnInitComplete, OnHideUnity);
    }

    private void OnInitComplete()
    {
        // When a session is already logged in at init, this refreshes the static Permission list
        // so that actions checking permissions see the current grants.
        if (FB.IsLoggedIn)
            Permission.getApiPermissions();
    }

    /// <summary>
    /// The SDK calls this with whether the game is shown; the value is not used.
    /// </summary>
    private void OnHideUnity(bool isGameShown)
    {

    }

    public void Logout()
    {
        FB.Logout();
    }

    public void Login(Login.LoginSuccess success = null, FacebookAction.ErrorCallack fail = null)
    {
        Login login = new Login(success, fail);
        login.Execute();
    }

    /// <summary>
    /// Stores the name first, then asks Unity to capture to that file name. SendScreenShot later
    /// reads the file under Application.persistentDataPath.
    /// </summary>
    public void TakeScreenshot(string name)
    {
        lastScreenShotName = name;
        Application.CaptureScreenshot(name);
    }

    public void SendScreenshot(string message, SendScreenShot.SendScreenShotSuccess success = null, FacebookAction.ErrorCallack fail = null)
    {
        SendScreenShot ss = new SendScreenShot(message, lastScreenShotName, success, fail);
        ss.Execute();
    }

    public void getFriends(GetFriends.GetFriendsSuccess success = null, FacebookAction.ErrorCallack fail = null)
    {
        GetFriends gfa = new GetFriends(success, fail);
		gfa.Execute();
    }

    public void getLikes(GetLikes.GetLikesSuccess success = null, FacebookAction.ErrorCallack fail = null)
    {
        GetLikes gla = new GetLikes(success, fail);
		gla.Execute();
	}

    /// <summary>
    /// A null or empty ID falls back to the logged-in user's id, so getPicture() with no arguments
    /// fetches the player's own picture.
    /// </summary>
    public void getPicture(string ID = null, GetPicture.GetPictureSuccess success = null, FacebookAction.ErrorCallack fail = null)
    {
        if (string.IsNullOrEmpty(ID))
            ID = FB.UserId;
        GetPicture gpa = new GetPicture(ID, success, fail);
		gpa.Execute();
    }

    public void getLocation(GetLocation.GetLocationSuccess success = null, FacebookAction.ErrorCallack fail = null)
    {
        GetLocation gla = new GetLocation(success, fail);
		gla.Execute();
    }

    public void submitScore(int score, SubmitScore.SubmitScoreSuccess success = null, FacebookAction.ErrorCallack fail = null)
    {
        SubmitScore ssa = new SubmitScore(score, success, fail);
		ssa.Execute();
    }

    public void getAllAppScore(GetAllAppScore.GetAllAppScoreSuccess success = null, FacebookAction.ErrorCallack fail = null)
    {
        GetAllAppScore gaasa = new GetAllAppScore(success, fail);
		gaasa.Execute();
    }

    public void statusFeed(string feedToId, string feedLink, string pictureLink, string name, string caption, string description,
						string feedMediaSource, string feedActionName, string feedActionLink, string feedRef,
                        StatusFeed.StatusFeedSuccess success = null, FacebookAction.ErrorCallack fail = null)
    {
        StatusFeed sfa = new StatusFeed(feedToId, feedLink, pictureLink, name, caption, description, feedMediaSource, feedActionName, feedActionLink, feedRef, success, fail);
		sfa.Execute();
    }

    public void getDetails(GetDetails.GetDetailsSuccess success = null, FacebookAction.ErrorCallack fail = null)
    {
        GetDetails gda = new GetDetails(success, fail);
		gda.Execute();
    }

    public void inviteFriends(string title, string message, InviteFriends.InviteFriendsSuccess success = null, FacebookAction.ErrorCallack fail = null)
    {
        InviteFriends ifa = new InviteFriends(title, message, success, fail);
		ifa.Execute();
    }

    public void getDeepLink(GetDeepLink.GetDeepLinkSuccess success = null, FacebookAction.ErrorCallack fail = null)
    {
        GetDeepLink gda = new GetDeepLink(success, fail);
		gda.Execute();
    }

    public void getAllAppRequests(GetAllAppRequests.GetAllAppRequestsSuccess success = null, FacebookAction.ErrorCallack fail = null)
    {
        GetAllAppRequests gara = new GetAllAppRequests(success, fail);
		gara.Execute();
	}

    public void unlockAchievement(string url, UnlockAchievement.UnlockAchievementSuccess success = null, FacebookAction.ErrorCallack fail = null)
    {
        UnlockAchievement uaa = new UnlockAchievement(url, success, fail);
		uaa.Execute();
    }

	public void getAllAppAchievements(GetAllAchievements.GetAllAchievementsSuccess success = null, FacebookAction.ErrorCallack fail = null)
	{
		GetAllAchievements gaa = new GetAllAchievements(success, fail);
		gaa.Execute();
	}


	/// <summary>
	/// An empty achievement id returns without calling either callback, so the caller gets no
	/// signal. fieldName and fieldValue are passed on unchecked.
	/// </summary>
	public void updateAchievementActionProperty(string achievement_id, string fieldName, string fieldValue, UpdateAchievement.UpdateAchievementSuccess success = null, FacebookAction.ErrorCallack fail = null)
	{
		if(string.IsNullOrEmpty(achievement_id)) return;

		UpdateAchievement ua = new UpdateAchievement(achievement_id, fieldName, fieldValue, success, fail);
		ua.Execute();
	}

	/// <summary>
	/// postQuery and getQuery also drop an empty query silently, with no callback.
	/// </summary>
	public void postQuery(string query, Dictionary<string, string> data, PostQuery.PostQuerySuccess success = null, FacebookAction.ErrorCallack fail = null)
    {
		if(string.IsNullOrEmpty(query)) return;
        PostQuery postQuery = new PostQuery(query, data, success, fail);
        postQuery.Execute();
    }

    public void getQuery(string query, GetQuery.GetQuerySuccess success = null, FacebookAction.ErrorCallack fail = null)
    {
        if (string.IsNullOrEmpty(query)) return;

        GetQuery getQuery = new GetQuery(query, success, fail);
        getQuery.Execute();
    }

    /// <summary>
    /// Unlike the other guards, this one logs an empty request id as an error before returning.
    /// fail is still not called.
    /// </summary>
    public void DeleteRequest(string appRequestId, DeleteRequest.DeleteRequestSuccess success = null, FacebookAction.ErrorCallack fail = null)
    {
        if(string.IsNullOrEmpty(appRequestId))
        {
            Debug.LogError("Param NULL");
            return;
        }

        DeleteRequest deleteRequest = new DeleteRequest(appRequestId,success,fail);

        deleteRequest.Execute();
    }

	/// <summary>
	/// This overload takes a single recipient id and the one below takes an array of ids; both
	/// build the same AppRequest action.
	/// </summary>
	public void AppRequest(string title, string message, string to, AppRequest.AppRequestSuccess success = null, FacebookAction.ErrorCallack fail = null)
	{
		AppRequest appRequested = new AppRequest(title, message, to, success, fail);
		appRequested.Execute();
	}

	public void AppRequest(string title, string message, string[] to, AppRequest.AppRequestSuccess success = null, FacebookAction.ErrorCallack fail = null)
	{
		AppRequest appRequested = new AppRequest(title, message, to, success, fail);
		appRequested.Execute();
	}

	public void SendGift(string title, string message, string objectID, SendGift.SendGiftSuccess success = null, FacebookAction.ErrorCallack fail = null)
  	{
  		SendGift sg = new SendGift(title, message, objectID, success, fail);
    	sg.Execute();
	}

	public void AskGift(string title, string message, string objectID, AskGift.AskGiftSuccess success = null, FacebookAction.ErrorCallack fail = null)
	{
		AskGift ag = new AskGift(title, message, objectID, success, fail);
		ag.Execute();
	}

	public void GetGifts(GetGifts.GetGiftsSuccess success = null, FacebookAction.ErrorCallack fail = null)
	{
		GetGifts gg = new GetGifts(success, fail);
    	gg.Execute();
	}

	public void GetAskGifts(GetAskGifts.GetAskGiftsSuccess success = null, FacebookAction.ErrorCallack fail = null)
	{
		GetAskGifts gag = new GetAskGifts(success, fail);
		gag.Execute();
	}
}
