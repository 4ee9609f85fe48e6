/*
 * Reads the player's likes with a GET on "me/likes" and passes the raw response text to the
 * success delegate or the error to fail.
 */
using UnityEngine;
using Facebook;

public class GetLikes : FacebookAction {

	private GetLikesSuccess _success;

	public GetLikes(GetLikesSuccess success = null, ErrorCallack fail = null)
	{
		_success = success;
		this.fail = fail;
	}

	public override void Execute()
	{
		FB.API("me/likes", Facebook.HttpMethod.GET, Callback, null);
	}

	protected override void Callback(FBResult result)
	{
		if(result.Error != null)
		{
			if(fail != null) fail(result.Error);
		}
		else
		{
			if(_success != null) _success(result.Text);
		}
	}

	public delegate void GetLikesSuccess(string response);
}
