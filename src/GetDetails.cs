/*
 * Reads the player's own profile with a GET on "me" and passes the raw response text to the
 * success delegate or the error to fail.
 */
using UnityEngine;
using Facebook;

public class GetDetails : FacebookAction {

	private GetDetailsSuccess _success;

	public GetDetails(GetDetailsSuccess success = null, ErrorCallack fail = null)
	{
		_success = success;
		this.fail = fail;
	}

	public override void Execute()
	{
		FB.API("me", Facebook.HttpMethod.GET, Callback, null);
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

	public delegate void GetDetailsSuccess(string response);
}
