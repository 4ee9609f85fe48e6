/*
 * Reads the player's app requests and keeps only the "ask:" ones, passing their request, sender
 * and object ids to the success delegate or the error to fail.
 */
using UnityEngine;
using Facebook;

public class GetAskGifts : FacebookAction {

	private GetAskGiftsSuccess _success;

	public GetAskGifts(GetAskGiftsSuccess success = null, ErrorCallack fail = null)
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
			string[] requestIds, fromIds, objectIds;
			// Shares the request parser with GetGifts and differs only in the prefix.
			GetGifts.ReadRequests(result.Text, "ask:", out requestIds, out fromIds, out objectIds);
			if(_success != null) _success(requestIds, fromIds, objectIds);
		}
	}

	public delegate void GetAskGiftsSuccess(string[] requestIds, string[] fromIds, string[] objectIds);
}
