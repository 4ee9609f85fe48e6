/*
 * Reads the player's app requests with a GET on "me/apprequests" and passes the raw, unfiltered
 * response text to the success delegate or the error to fail.
 */
using UnityEngine;
using Facebook;

public class GetAllAppRequests : FacebookAction {

	private GetAllAppRequestsSuccess _success;

	public GetAllAppRequests(GetAllAppRequestsSuccess success = null, ErrorCallack fail = null)
	{
		_success = success;
		this.fail = fail;
	}

	public override void Execute()
	{
		FB.API("me/apprequests", Facebook.HttpMethod.GET, Callback, null);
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

	public delegate void GetAllAppRequestsSuccess(string response);
}
