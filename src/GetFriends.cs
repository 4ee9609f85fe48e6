/*
 * Reads the player's friends and passes their ids and names as two arrays aligned by index,
 * keeping the server's order; errors go to fail.
 */
using UnityEngine;
using Facebook;
using SimpleJSON;

public class GetFriends : FacebookAction {

	private GetFriendsSuccess _success;

	public GetFriends(GetFriendsSuccess success = null, ErrorCallack fail = null)
	{
		_success = success;
		this.fail = fail;
	}

	public override void Execute()
	{
		FB.API("me/friends", Facebook.HttpMethod.GET, Callback, null);
	}

	protected override void Callback(FBResult result)
	{
		if(result.Error != null)
		{
			if(fail != null) fail(result.Error);
		}
		else
		{
			JSONNode data = JSON.Parse(result.Text)["data"];
			string[] ids = new string[data.Count];
			string[] names = new string[data.Count];
			// Both arrays are sized from data.Count, so an empty list yields two empty arrays.
			for(int i = 0; i < data.Count; i++)
			{
				ids[i] = data[i]["id"];
				names[i] = data[i]["name"];
			}
			if(_success != null) _success(ids, names);
		}
	}

	public delegate void GetFriendsSuccess(string[] ids, string[] names);
}
