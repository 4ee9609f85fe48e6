/*
 * Asks the SDK for the deep link the app was opened with and passes the result text to the success
 * delegate or the error to fail.
 */
using UnityEngine;
using Facebook;

public class GetDeepLink : FacebookAction {

	private GetDeepLinkSuccess _success;

	public GetDeepLink(GetDeepLinkSuccess success = null, ErrorCallack fail = null)
	{
		_success = success;
		this.fail = fail;
	}

	public override void Execute()
	{
		FB.GetDeepLink(Callback);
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

	public delegate void GetDeepLinkSuccess(string response);
}
