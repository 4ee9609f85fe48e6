/*
 * Exercises FacebookPlugin and the friends screen against a social graph read from the JSON file
 * named by SOCIAL_GRAPH_FILE. It covers login and permissions, pictures, friends, scores,
 * requests, gifts, achievements and raw graph queries. Graph writes the file. Plugin then resets
 * the host and adds a fresh plugin on top of that file, after clearing the static permission and
 * picture lists. Get wraps getQuery so a test can read back what an earlier call posted; it
 * returns text only if the callback ran before getQuery returned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SimpleJSON;
using UnityEngine;
using Xunit;
using static TestScene;

public class SocialTests
{
	static FacebookPlugin Fb { get { return FacebookPlugin.Instance; } }

	/// <summary>Writes a graph of Ann (id 1) with six friends scoring 20..70 and Zoe (id 9, 333) who is no friend, sets the env vars; extra is spliced into the top object.</summary>
	static void Graph(string extra = "")
	{
		string dir = Directory.CreateTempSubdirectory().FullName;
		string pic = Path.Combine(dir, "face.png");
		File.WriteAllBytes(pic, new byte[] { 1 });
		// Friend ids 2..7 get score id*10, so id 4 scores 40, and all of them share the one-byte
		// picture file so picture downloads have a file to read.
		string users = string.Join(",", Enumerable.Range(2, 6).Select(i => "{\"id\":\"" + i + "\",\"name\":\"F" + i + "\",\"score\":" + i * 10 + ",\"picture\":\"" + pic + "\"}"));
		// extra is placed right after the opening brace, so it must end with a comma, as every
		// caller's string does.
		string json = "{" + extra + "\"me\":{\"id\":\"1\",\"name\":\"Ann\",\"location\":{\"name\":\"Lyon\"}},\"deeplink\":\"game://gift/7\","
			+ "\"users\":[" + users + ",{\"id\":\"9\",\"name\":\"Zoe\",\"score\":333}],\"friends\":[\"2\",\"3\",\"4\",\"5\",\"6\",\"7\"],\"nodes\":{"
			+ "\"me/likes\":{\"data\":[{\"id\":\"p1\",\"name\":\"Rails\"}]},"
			+ "\"me/apprequests\":{\"data\":[{\"id\":\"r1\",\"from\":{\"id\":\"2\"},\"data\":\"send:life\"},{\"id\":\"r2\",\"from\":{\"id\":\"3\"},\"data\":\"ask:bomb\"}]},"
			+ "\"app/achievements\":{\"data\":[{\"id\":\"a1\",\"title\":\"First\"}]}}}";
		File.WriteAllText(Path.Combine(dir, "graph.json"), json);
		Environment.SetEnvironmentVariable("SOCIAL_GRAPH_FILE", Path.Combine(dir, "graph.json"));
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
	}

	static void Plugin(string extra = "", bool login = true)
	{
		Graph(extra);
		Host.Reset();
		// Both lists are static, so without clearing them the permissions granted or pictures
		// cached in one test would carry into the next.
		Permission.permissions.Clear();
		GetPicture.pictures.Clear();
		new GameObject("fb").AddComponent<FacebookPlugin>();
		if (login) Fb.Login();
	}

	static string Get(string path)
	{
		string text = null;
		Fb.getQuery(path, s => text = s);
		return text;
	}

	[Fact]
	public void LoginReadsPermissionsLogoutAndOffline()
	{
		// Login is left to the test. Before it, getFriends reports an error. The declined list
		// keeps email out of the granted permissions while user_games_activity is granted.
		Plugin("\"declined\":[\"email\"],", false);
		string err = null;
		Fb.getFriends(null, e => err = e);
		Assert.NotNull(err);
		string ok = null;
		Fb.Login(s => ok = s);
		Assert.NotNull(ok);
		Assert.True(Fb.isConnected);
		Assert.Equal("1", Fb.UserID);
		Assert.Contains(enumPermission.user_games_activity, Permission.permissions);
		Assert.DoesNotContain(enumPermission.email, Permission.permissions);
		Fb.Logout();
		Assert.False(Fb.isConnected);

		// A session stored in the graph makes the new plugin connected without any call to Login.
		Plugin("\"session\":[\"public_profile\",\"user_likes\"],", false);
		Assert.True(Fb.isConnected);
		Assert.Contains(enumPermission.user_likes, Permission.permissions);

		// A graph path that does not exist makes login fail, and a later submitScore reports
		// Network unavailable.
		Environment.SetEnvironmentVariable("SOCIAL_GRAPH_FILE", Path.Combine(Path.GetTempPath(), "no-such-graph.json"));
		Host.Reset();
		new GameObject("fb").AddComponent<FacebookPlugin>();
		err = null;
		Fb.Login(s => ok = "wrong", e => err = e);
		Assert.NotNull(err);
		Assert.False(Fb.isConnected);
		err = null;
		Fb.submitScore(5, s => ok = "wrong", e => err = e);
		Assert.Equal("Network unavailable", err);
	}

	[Fact]
	public void ScreenshotAsksBothPermissionsThenUploads()
	{
		Plugin();
		// Sending asks for both publish_actions and user_photos before uploading, and the caption
		// can then be read back from me/photos.
		Fb.TakeScreenshot("shot.png");
		string ok = null, err = null;
		Fb.SendScreenshot("Look", s => ok = s, e => err = e);
		Assert.Null(err);
		Assert.Contains("\"id\"", ok);
		Assert.Contains(enumPermission.publish_actions, Permission.permissions);
		Assert.Contains(enumPermission.user_photos, Permission.permissions);
		Assert.Contains("Look", Get("me/photos"));

		// With user_photos declined, the first Execute reports Cancelled and a repeat reports
		// NoPermission, and no photo is uploaded.
		Plugin("\"declined\":[\"user_photos\"],");
		Fb.TakeScreenshot("shot.png");
		List<string> errors = new List<string>();
		SendScreenShot send = new SendScreenShot("Look", "shot.png", s => ok = "wrong", e => errors.Add(e));
		send.Execute();
		send.Execute();
		Assert.Equal(new[] { "Cancelled", "NoPermission" }, errors);
		Assert.Equal("{\"data\":[]}", Get("me/photos"));
	}

	[Fact]
	public void PictureIsDownloadedThenCached()
	{
		Plugin();
		int calls = 0;
		Texture2D face = null;
		// The first request for a picture completes only after host time passes. The second for
		// the same id is answered at once from the cache, so calls reaches 2 without running the
		// host.
		Fb.getPicture("2", (id, url, t) => { calls++; face = t; });
		Host.Run(0.1f);
		Assert.Equal(1, calls);
		Assert.NotNull(face);
		Fb.getPicture("2", (id, url, t) => calls++);
		Assert.Equal(2, calls);
		string failed = null;
		Fb.getPicture(null, null, e => failed = e);
		Assert.Equal("1", failed);
	}

	[Fact]
	public void ReadsFriendsLikesLocationDetailsDeepLink()
	{
		Plugin();
		string[] ids = null, names = null;
		Fb.getFriends((i, n) => { ids = i; names = n; });
		// Only ids in the friends list come back, so id 9, which is in users but not a friend, is
		// left out.
		Assert.Equal(new[] { "2", "3", "4", "5", "6", "7" }, ids);
		Assert.Equal("F2", names[0]);
		string likes = null, location = null, details = null, link = null;
		Fb.getLikes(s => likes = s);
		Fb.getLocation(s => location = s);
		Fb.getDetails(s => details = s);
		Fb.getDeepLink(s => link = s);
		Assert.Contains("Rails", likes);
		Assert.Contains("Lyon", location);
		Assert.Contains("Ann", details);
		Assert.Equal("game://gift/7", link);
	}

	[Fact]
	public void SubmitScoreAsksOnceAndScoresComeBestFirst()
	{
		Plugin();
		string ok = null;
		// Scores come back high to low. The submitted 65 slots between 70 and 60, putting the
		// user's id 1 at index 1. After submitting 99 the user moves to index 0.
		Fb.submitScore(65, s => ok = s);
		Assert.NotNull(ok);
		Assert.Contains(enumPermission.publish_actions, Permission.permissions);
		string[] ids = null;
		int[] scores = null;
		Fb.getAllAppScore((i, n, s) => { ids = i; scores = s; });
		Assert.Equal(new[] { 70, 65, 60, 50, 40, 30, 20 }, scores);
		Assert.Equal("1", ids[1]);
		Fb.submitScore(99);
		Fb.getAllAppScore((i, n, s) => { ids = i; scores = s; });
		Assert.Equal(99, scores[0]);
		Assert.Equal("1", ids[0]);
	}

	[Fact]
	public void FeedInviteAndAppRequests()
	{
		Plugin();
		string feed = null, invite = null, one = null, many = null;
		Fb.statusFeed("", "http://link", "http://pic", "Run", "Caption", "Desc", null, null, null, null, s => feed = s);
		Assert.Contains("\"id\"", feed);
		// The invite is found under friend 7's apprequests, and the multi-recipient request under
		// friend 2's.
		Assert.Contains("Caption", Get("me/feed"));
		Fb.inviteFriends("Join", "Come play", s => invite = s, null);
		Assert.Contains("Come play", Get("7/apprequests"));

		Fb.AppRequest("T", "Hi", "1", s => one = s);
		Fb.AppRequest("T", "Both", new[] { "1", "2" }, s => many = s);
		Assert.Contains("Both", Get("2/apprequests"));
		string all = null;
		Fb.getAllAppRequests(s => all = s);
		// Two requests come from the graph file, and each AppRequest call adds one, even the one
		// sent to two people, giving 4. Deleting the single-recipient request by its returned id
		// leaves 3, with no Hi message.
		Assert.Equal(4, JSON.Parse(all)["data"].Count);
		string deleted = null;
		Fb.DeleteRequest(JSON.Parse(one)["request"], s => deleted = s);
		Assert.NotNull(deleted);
		Fb.getAllAppRequests(s => all = s);
		Assert.Equal(3, JSON.Parse(all)["data"].Count);
		Assert.DoesNotContain("\"Hi\"", all);
	}

	[Fact]
	public void GiftsSendAskAndListEachKind()
	{
		Plugin();
		string sent = null, asked = null;
		Fb.SendGift("Gift", "A life", "life", s => sent = s);
		Fb.AskGift("Ask", "A bomb?", "bomb", s => asked = s);
		Assert.NotNull(sent);
		Assert.NotNull(asked);
		Assert.Contains("send:life", Get("2/apprequests"));
		Assert.Contains("ask:bomb", Get("2/apprequests"));

		string[] gifts = null, asks = null;
		// Each list is split by the send: or ask: prefix in the request data and gives request id,
		// sender and object. Single succeeds, so the gifts just sent to friends do not appear,
		// only the one entry of each kind from the graph file.
		Fb.GetGifts((r, f, o) => gifts = new[] { r.Single(), f.Single(), o.Single() });
		Fb.GetAskGifts((r, f, o) => asks = new[] { r.Single(), f.Single(), o.Single() });
		Assert.Equal(new[] { "r1", "2", "life" }, gifts);
		Assert.Equal(new[] { "r2", "3", "bomb" }, asks);

		Fresh();
		Fb.Login();
		// After TestScene.Fresh the success callback runs with an empty array rather than the
		// error callback, since Assert.Empty would fail on the null that the error path sets.
		Fb.GetGifts((r, f, o) => gifts = r, e => gifts = null);
		Assert.Empty(gifts);
	}

	[Fact]
	public void AchievementsUnlockListUpdate()
	{
		Plugin();
		string unlocked = null, all = null, updated = null;
		Fb.unlockAchievement("http://ach/1", s => unlocked = s);
		Assert.NotNull(unlocked);
		Assert.Contains("http://ach/1", Get("me/achievements"));
		Fb.getAllAppAchievements(s => all = s);
		Assert.Contains("First", all);
		Fb.updateAchievementActionProperty("a1", "title", "Ace", s => updated = s);
		Assert.NotNull(updated);
		Assert.Contains("Ace", Get("a1"));
		// With an empty id neither callback runs, so updated keeps the value from the call before.
		Fb.updateAchievementActionProperty("", "title", "None", s => updated = "wrong", e => updated = "wrong");
		Assert.NotEqual("wrong", updated);
	}

	[Fact]
	public void QueriesGetPostEmptyAndError()
	{
		Plugin();
		string posted = null, err = null;
		Fb.postQuery("me/notes", new Dictionary<string, string> { { "text", "hello" } }, s => posted = s);
		Assert.Contains("\"id\"", posted);
		Assert.Contains("hello", Get("me/notes"));
		bool called = false;
		// An empty path is dropped with no callback at all, while an unknown path reaches the
		// error callback.
		Fb.postQuery("", null, s => called = true, e => called = true);
		Fb.getQuery("", s => called = true, e => called = true);
		Assert.False(called);
		Fb.getQuery("nowhere", s => called = true, e => err = e);
		Assert.False(called);
		Assert.NotNull(err);
	}

	[Fact]
	public void FriendsScreenLoginPagingLogout()
	{
		// Builds the whole scene rather than using Plugin, so FacebookHud performs the login
		// itself.
		Graph();
		Permission.permissions.Clear();
		GetPicture.pictures.Clear();
		GameScene.Build();
		Host.Run(1f);
		HudManager.Instance.Show(AllScreens.Facebook);
		Host.Run(1f);
		FacebookHud hud = FacebookHud.Instance;
		Assert.All(hud.ActiveIfLoggedOut, g => Assert.True(g.activeSelf));
		Assert.False(hud.ff1.gameObject.activeSelf);

		hud.LoginClicked();
		Host.Run(0.5f);
		Assert.Equal(6, hud.allFriends.Count);
		hud.Hide();
		hud.Show();
		hud.GetFriendListWithScore();
		Host.Run(1f);
		Assert.True(Shown(hud));
		// Hiding, showing and refetching keeps six friends rather than adding a second copy.
		Assert.Equal(6, hud.allFriends.Count);
		Assert.All(hud.ActiveIfLoggedOut, g => Assert.False(g.activeSelf));
		Assert.True(hud.ff4.gameObject.activeSelf);
		// Slots ff1..ff4 show friends best first, so ff1 is F7 (70) and ff4 is F4 (40). With six
		// friends and four slots, Bot can step twice: after one click Bot still shows, and after
		// the second ff1 shows F5 and Bot hides. Top steps back one place, to F6.
		Assert.Equal("F7", hud.ff1.FriendNameLbl.text);
		Assert.Equal("40", hud.ff4.FriendScoreLbl.text);
		Assert.True(hud.Bot.activeSelf);
		hud.BotClicked();
		Assert.True(hud.Bot.activeSelf);
		hud.BotClicked();
		Assert.False(hud.Bot.activeSelf);
		Assert.True(hud.Top.activeSelf);
		Assert.Equal("F5", hud.ff1.FriendNameLbl.text);
		hud.TopClicked();
		Assert.Equal("F6", hud.ff1.FriendNameLbl.text);

		Player.Instance.tutoDone.val = true;
		ValuesManager.Instance.GameDuration = 1f;
		MenuBarHud.Instance.PlayClicked();
		// A one-second round with score 250 ends within the three seconds run, and SubmitScore
		// then posts 250 to me/scores.
		Player.Instance.Score = 250;
		Host.Run(3f);
		hud.SubmitScore();
		Assert.Contains("\"250\"", Get("me/scores"));

		FacebookPlugin.Instance.Logout();
		HudManager.Instance.Show(AllScreens.Home);
		Host.Run(1f);
		HudManager.Instance.Show(AllScreens.Facebook);
		Host.Run(1f);
		// After logout and a return to the screen, the friend list is emptied and the logged-out
		// controls come back.
		Assert.Empty(hud.allFriends);
		Assert.False(hud.ff1.gameObject.activeSelf);
		Assert.All(hud.ActiveIfLoggedOut, g => Assert.True(g.activeSelf));

		// Nobody scores yet: the empty answer is asked for once, not again and again.
		File.WriteAllText(Environment.GetEnvironmentVariable("SOCIAL_GRAPH_FILE"), "{\"me\":{\"id\":\"1\",\"name\":\"Ann\"}}");
		// The graph now holds only the user, with no users or friends, so the scores answer is
		// empty.
		GameScene.Build();
		Host.Run(1f);
		hud = FacebookHud.Instance;
		hud.LoginClicked();
		string log = Log(() => { HudManager.Instance.Show(AllScreens.Facebook); Host.Run(2f); });
		Assert.Single(log.Split('\n'), l => l == "FB.API GET app/scores");
		Assert.All(hud.ActiveIfLoggedOut, g => Assert.False(g.activeSelf));
	}
}
