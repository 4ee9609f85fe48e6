/*
 * Runs a social-login screen that shows up to four friend rows, each with a face, a name and a
 * score, and pages through longer lists. Show and Hide play the slide tweens and turn the canvas
 * on or off. Show also calls UpdateActivatedItems, which picks the visible rows from the login
 * state and from allFriends. A successful login, or an empty list while logged in, schedules
 * GetFriendListWithScore. Its callback builds one parked FacebookFriend per result and copies the
 * first four into the fixed rows ff1 to ff4. BotClicked and TopClicked move indexSelected by one
 * and recopy a four-entry window into those rows.
 */
using System.Collections.Generic;
using UnityEngine;

public class FacebookHud : Hud {
    private static FacebookHud _instance;
	private Canvas myCanvas;

	/// <summary>
	/// Start sets each tween's in and out time to the shared transition length with no delay. Show
	/// and Hide only play the tweens whose GameObject is active.
	/// </summary>
	public List<GEAnim> animated;
    public List<TweenPosition> animatedFacebook;
    /// <summary>
    /// UpdateActivatedItems turns these on while logged out and off while logged in.
    /// </summary>
    public List<GameObject> ActiveIfLoggedOut;
    /// <summary>
    /// Paging buttons. FriendListAndScoreSuccess turns Bot on when more than four friends arrive,
    /// and each page move sets both buttons again.
    /// </summary>
    public GameObject Top;
    public GameObject Bot;

    public FacebookFriend friendPrefab;

    /// <summary>
    /// Holds one FacebookFriend per fetched friend, in result order. None of them is shown in
    /// place; the rows ff1 to ff4 only copy the sprite and labels of a window of this list.
    /// </summary>
    public List<FacebookFriend> allFriends;
    /// <summary>
    /// These are the fixed on-screen rows. After a fetch, row k shows entry k; after paging, it
    /// shows allFriends[indexSelected + k].
    /// </summary>
    public FacebookFriend ff1;
    public FacebookFriend ff2;
    public FacebookFriend ff3;
    public FacebookFriend ff4;

    /// <summary>
    /// Every built friend object is moved to this local position, so only ff1 to ff4 display friend
    /// data.
    /// </summary>
    private Vector3 hideFriend = new Vector3(5000f, 5000f, 0f);
    /// <summary>
    /// The allFriends index of the first visible row. Each fetch resets it to 0, and each Bot or
    /// Top click moves it by one.
    /// </summary>
    private int indexSelected;
    /// <summary>
    /// Set once a score result has come since login, so an empty list then means no friend plays.
    /// </summary>
    private bool friendsFetched;

    /// <summary>
    /// Returns the instance registered in Awake, or null if no Awake has run yet.
    /// </summary>
    public static FacebookHud Instance
    {
        get
        {           
            return _instance;
        }
    }
	
    void Awake()
    {
        // Keeps one live instance. A second copy destroys its own component and GameObject, so
        // _instance stays the first one.
        if (_instance != null && _instance != this)
        {
            Destroy(this);
            Destroy(this.gameObject);
            return;
        }
        _instance = this;        
    }
	
	void Start () { 
		// Show and hideAfterAnim toggle this cached canvas, so it must be set before either of
		// them runs.
		myCanvas = GetComponent<Canvas>();
		for (int i = 0; i < animated.Count; i++) {
			animated[i].m_MoveIn.Time = ValuesManager.Instance.TransitionDuration;
			animated[i].m_MoveIn.Delay = 0f;
			animated[i].m_MoveOut.Time = ValuesManager.Instance.TransitionDuration;
			animated[i].m_MoveOut.Delay = 0f;
		}
	}

	/// <summary>
	/// Resets and plays out only the active tweens. After TransitionDuration seconds, hideAfterAnim
	/// turns the canvas off; a Show in that time cancels it.
	/// </summary>
	public override void Hide () {
		for (int i = 0; i < animated.Count; i++) {
			if (animated[i].gameObject.activeSelf) {
				animated[i].Reset ();
				animated[i].enabled = true;
				animated[i].MoveOut ();
			}
		}
		Invoke ("hideAfterAnim", ValuesManager.Instance.TransitionDuration);
	}

	void hideAfterAnim () {
		myCanvas.enabled = false;
	}

	/// <summary>
	/// Logs whether the user is logged in, enables the canvas and then slides in the active tweens.
	/// </summary>
	public override void Show () {
        if (FacebookPlugin.Instance.isConnected)
        {
            PluginScript.Instance.track("menu/Facebook/Logged");
        }
        else {
            PluginScript.Instance.track("menu/Facebook/NotLogged");
        }
		myCanvas.enabled = true;
		// A hide still pending would switch the canvas off again.
		CancelInvoke("hideAfterAnim");
        // This call must come before the loop, because the loop only animates objects that are
        // active at that point.
        UpdateActivatedItems();
		for (int i = 0; i < animated.Count; i++) {
			if (animated[i].gameObject.activeSelf)
            {
                animated[i].Reset();
                animated[i].enabled = true;
                animated[i].MoveIn();
            }
		}
    }
    /// <summary>
    /// Syncs the visible rows with the login state and with allFriends.Count: with n friends the
    /// first min(n, 4) rows are shown. An empty list while logged in starts a fetch, unless a
    /// result has already come since login.
    /// </summary>
    void UpdateActivatedItems() {
        if (FacebookPlugin.Instance.isConnected)
        {
            foreach (GameObject g in ActiveIfLoggedOut) {
                g.SetActive(false);
            }
            if (allFriends.Count == 0)
            {
                if (!friendsFetched)
                    Invoke("GetFriendListWithScore",0.01f);
                ff1.gameObject.SetActive(false);
                ff2.gameObject.SetActive(false);
                ff3.gameObject.SetActive(false);
                ff4.gameObject.SetActive(false);
            }else if (allFriends.Count == 1)
            {
                ff1.gameObject.SetActive(true);
                ff2.gameObject.SetActive(false);
                ff3.gameObject.SetActive(false);
                ff4.gameObject.SetActive(false);
            }else if (allFriends.Count == 2)
            {
                ff1.gameObject.SetActive(true);
                ff2.gameObject.SetActive(true);
                ff3.gameObject.SetActive(false);
                ff4.gameObject.SetActive(false);
            }else if (allFriends.Count == 3)
            {
                ff1.gameObject.SetActive(true);
                ff2.gameObject.SetActive(true);
                ff3.gameObject.SetActive(true);
                ff4.gameObject.SetActive(false);
            }
            else
            {
                ff1.gameObject.SetActive(true);
                ff2.gameObject.SetActive(true);
                ff3.gameObject.SetActive(true);
                ff4.gameObject.SetActive(true);
            }
        }
        else
        {
            // Logged out: everything from the last session is cleared, so a later login starts
            // from an empty list and makes a fresh fetch.
            foreach (GameObject g in ActiveIfLoggedOut)
            {
                g.SetActive(true);
            }
            if (allFriends!=null && allFriends.Count >= 0) {
                for (int i = 0; i < allFriends.Count; i++)
                {
                    allFriends[i].gameObject.SetActive(false);
                    // Each friend is hidden at once and destroyed half a second later. The list is
                    // then replaced with a new one, so it keeps no references to destroyed
                    // objects.
                    Destroy(allFriends[i].gameObject,0.5f);
                }
                allFriends = new List<FacebookFriend>();
            }
            // Lets the next logged-in UpdateActivatedItems start a fetch again.
            friendsFetched = false;
            ff1.gameObject.SetActive(false);
            ff2.gameObject.SetActive(false);
            ff3.gameObject.SetActive(false);
            ff4.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Logs the attempt and passes LoginSuccess and LoginFail to the plugin as callbacks.
    /// </summary>
    public void LoginClicked() {
        PluginScript.Instance.track("menu/Facebook/Loggin/Try");

        FacebookPlugin.Instance.Login(LoginSuccess, LoginFail);
    }

    void LoginSuccess(string s){
        PluginScript.Instance.track("menu/Facebook/Loggin/Success");
        // Only starts the fetch. The fetch callback updates the rows, not this method.
        Invoke("GetFriendListWithScore", 0.01f);
    }

    /// <summary>
    /// A failed login is only logged, and the screen keeps its logged-out layout.
    /// </summary>
    void LoginFail(string e){
        PluginScript.Instance.track("menu/Facebook/Loggin/Fail");
    }

    public void GetFriendListWithScore()
    {
        // FriendListAndScoreSuccess handles a result and FriendListAndScoreFail handles an error.
        FacebookPlugin.Instance.getAllAppScore(FriendListAndScoreSuccess, FriendListAndScoreFail);
    }

    /// <summary>
    /// The three arrays are indexed in parallel and must have at least ids.Length entries each.
    /// Each call replaces the rows of the one before.
    /// </summary>
    void FriendListAndScoreSuccess(string[] ids, string[] names, int[] scores) {
        // The previous result's objects are destroyed before new ones are built, so a new fetch
        // does not leave duplicate entries.
        for (int i = 0; i < allFriends.Count; i++)
        {
            Destroy(allFriends[i].gameObject);
        }
        allFriends.Clear();
        for (int i = 0; i < ids.Length; i++)
        {
            // Each friend is instantiated from friendPrefab, filled through SetFriend and parented
            // to this HUD's transform.
            FacebookFriend ff = Instantiate(friendPrefab);
            ff.SetFriend(ids[i], names[i], scores[i]);
            allFriends.Add(ff);
            animatedFacebook.Add(ff.GetComponent<TweenPosition>());
            ff.transform.parent = transform;
        }
        // Copies entries 0 to 3 into ff1 to ff4 and parks every built object at hideFriend. For
        // example, with 6 results the rows show entries 0 to 3, and entries 4 and 5 can only be
        // reached by paging.
        for (int i = 0; i < allFriends.Count; i++)
        {
            if (i < 4)
            {
                if (i == 0)
                {
                    // overrideSprite shows the friend's face on the row without changing the row's
                    // own sprite.
                    ff1.FriendFaceImg.overrideSprite = allFriends[i].FriendFaceImg.sprite;
                    ff1.FriendNameLbl.text = allFriends[i].FriendNameLbl.text;
                    ff1.FriendScoreLbl.text = allFriends[i].FriendScoreLbl.text;
                }
                else if (i == 1)
                {
                    ff2.FriendFaceImg.overrideSprite = allFriends[i].FriendFaceImg.sprite;
                    ff2.FriendNameLbl.text = allFriends[i].FriendNameLbl.text;
                    ff2.FriendScoreLbl.text = allFriends[i].FriendScoreLbl.text;
                }
                else if (i == 2)
                {
                    ff3.FriendFaceImg.overrideSprite = allFriends[i].FriendFaceImg.sprite;
                    ff3.FriendNameLbl.text = allFriends[i].FriendNameLbl.text;
                    ff3.FriendScoreLbl.text = allFriends[i].FriendScoreLbl.text;
                }
                else if (i == 3)
                {
                    ff4.FriendFaceImg.overrideSprite = allFriends[i].FriendFaceImg.sprite;
                    ff4.FriendNameLbl.text = allFriends[i].FriendNameLbl.text;
                    ff4.FriendScoreLbl.text = allFriends[i].FriendScoreLbl.text;
                }
                allFriends[i].transform.localPosition = hideFriend;
            }
            else {
                allFriends[i].transform.localPosition = hideFriend;
            }
        }

        // More than four friends need a second page, so Bot is turned on here.
        if (allFriends.Count>4)
        {
            Bot.SetActive(true);
        }

        // Turns on min(count, 4) rows, the same rule UpdateActivatedItems applies.
        if (allFriends.Count == 0)
        {
            ff1.gameObject.SetActive(false);
            ff2.gameObject.SetActive(false);
            ff3.gameObject.SetActive(false);
            ff4.gameObject.SetActive(false);
        }
        else if (allFriends.Count == 1)
        {
            ff1.gameObject.SetActive(true);
            ff2.gameObject.SetActive(false);
            ff3.gameObject.SetActive(false);
            ff4.gameObject.SetActive(false);
        }
        else if (allFriends.Count == 2)
        {
            ff1.gameObject.SetActive(true);
            ff2.gameObject.SetActive(true);
            ff3.gameObject.SetActive(false);
            ff4.gameObject.SetActive(false);
        }
        else if (allFriends.Count == 3)
        {
            ff1.gameObject.SetActive(true);
            ff2.gameObject.SetActive(true);
            ff3.gameObject.SetActive(true);
            ff4.gameObject.SetActive(false);
        }
        else
        {
            ff1.gameObject.SetActive(true);
            ff2.gameObject.SetActive(true);
            ff3.gameObject.SetActive(true);
            ff4.gameObject.SetActive(true);
        }
        // Re-applies the login-dependent visibility. friendsFetched is set, so an empty result does
        // not start another fetch.
        friendsFetched = true;
        UpdateActivatedItems();
        // The window starts at the first friend, which matches the rows just copied.
        indexSelected = 0;
    }
    /// <summary>
    /// friendsFetched stays as it was, so a later Show with an empty list fetches again.
    /// </summary>
    void FriendListAndScoreFail(string e){
    }

    void GetFriendList() {
        // Asks the plugin for the friend list without scores. GetFriendsSuccess ends by refreshing
        // row visibility.
        FacebookPlugin.Instance.getFriends(GetFriendsSuccess, GetFriendsFail);
    }

    void GetFriendsSuccess(string[] ids, string[] names){
        for (int i = 0; i < ids.Length; i++)
        {
        }
        UpdateActivatedItems();
    }

    void GetFriendsFail(string e) { }

    public void SubmitScore() {
        // Sends the value of the player's best score. Both result callbacks do nothing.
        FacebookPlugin.Instance.submitScore(Player.Instance.bestScore.val, SubmitScoreSuccess, SubmitScoreFail);    
    }

    void SubmitScoreSuccess(string s){}

    void SubmitScoreFail(string e){}

    void Update()
    {
    }

    /// <summary>
    /// Moves the window forward by one. allFriends[indexSelected] to allFriends[indexSelected + 3]
    /// are copied into ff1 to ff4 in order, and every other entry is moved to hideFriend.
    /// </summary>
    public void BotClicked() {
        indexSelected++;
        int v = 0;
        for (int i = 0; i < allFriends.Count; i++)
        {
            // v counts the rows filled so far, so the entries in the window fill ff1 to ff4 in
            // list order.
            if (i >= indexSelected && i <= indexSelected+3)
            {
                if (v==0)
                {
                    ff1.FriendFaceImg.overrideSprite = allFriends[i].FriendFaceImg.sprite;
                    ff1.FriendNameLbl.text = allFriends[i].FriendNameLbl.text;
                    ff1.FriendScoreLbl.text = allFriends[i].FriendScoreLbl.text;
                }
                else if (v == 1)
                {
                    ff2.FriendFaceImg.overrideSprite = allFriends[i].FriendFaceImg.sprite;
                    ff2.FriendNameLbl.text = allFriends[i].FriendNameLbl.text;
                    ff2.FriendScoreLbl.text = allFriends[i].FriendScoreLbl.text;
                }
                else if (v == 2)
                {
                    ff3.FriendFaceImg.overrideSprite = allFriends[i].FriendFaceImg.sprite;
                    ff3.FriendNameLbl.text = allFriends[i].FriendNameLbl.text;
                    ff3.FriendScoreLbl.text = allFriends[i].FriendScoreLbl.text;
                }
                else if (v == 3)
                {
                    ff4.FriendFaceImg.overrideSprite = allFriends[i].FriendFaceImg.sprite;
                    ff4.FriendNameLbl.text = allFriends[i].FriendNameLbl.text;
                    ff4.FriendScoreLbl.text = allFriends[i].FriendScoreLbl.text;
                }
                v++;
            }
            else {
                allFriends[i].transform.localPosition = hideFriend;
            }
        }
        
        // Bot stays on while entries remain past the window. With 6 friends and indexSelected at
        // 1, 1 + 3 < 5 holds and Bot is on; at 2, 5 < 5 fails and Bot turns off.
        if (indexSelected + 3 < allFriends.Count - 1)
        {
            Bot.SetActive(true);
        }
        else {
            Bot.SetActive(false);
        }
        // Top is on only when the window starts past the first friend and there are more than four
        // friends.
        if (indexSelected>0 && allFriends.Count > 4)
        {
            Top.SetActive(true);
        }
        else
        {
            Top.SetActive(false);
        }
    }
    /// <summary>
    /// Does the same as BotClicked but moves the window back by one. For example, with 6 friends,
    /// going from indexSelected 1 to 0 turns Top off and Bot on, because 0 + 3 &lt; 5.
    /// </summary>
    public void TopClicked() {
        indexSelected--;
        int v = 0;
        for (int i = 0; i < allFriends.Count; i++)
        {
            if (i >= indexSelected && i <= indexSelected + 3)
            {
                if (v == 0)
                {
                    ff1.FriendFaceImg.overrideSprite = allFriends[i].FriendFaceImg.sprite;
                    ff1.FriendNameLbl.text = allFriends[i].FriendNameLbl.text;
                    ff1.FriendScoreLbl.text = allFriends[i].FriendScoreLbl.text;
                }
                else if (v == 1)
                {
                    ff2.FriendFaceImg.overrideSprite = allFriends[i].FriendFaceImg.sprite;
                    ff2.FriendNameLbl.text = allFriends[i].FriendNameLbl.text;
                    ff2.FriendScoreLbl.text = allFriends[i].FriendScoreLbl.text;
                }
                else if (v == 2)
                {
                    ff3.FriendFaceImg.overrideSprite = allFriends[i].FriendFaceImg.sprite;
                    ff3.FriendNameLbl.text = allFriends[i].FriendNameLbl.text;
                    ff3.FriendScoreLbl.text = allFriends[i].FriendScoreLbl.text;
                }
                else if (v == 3)
                {
                    ff4.FriendFaceImg.overrideSprite = allFriends[i].FriendFaceImg.sprite;
                    ff4.FriendNameLbl.text = allFriends[i].FriendNameLbl.text;
                    ff4.FriendScoreLbl.text = allFriends[i].FriendScoreLbl.text;
                }
                v++;
            }
            else {
                allFriends[i].transform.localPosition = hideFriend;
            }
        }

        if (indexSelected + 3 < allFriends.Count - 1)
        {
            Bot.SetActive(true);
        }
        else
        {
            Bot.SetActive(false);
        }
        if (indexSelected>0 && allFriends.Count > 4)
        {
            Top.SetActive(true);
        }
        else
        {
            Top.SetActive(false);
        }
    }
}
