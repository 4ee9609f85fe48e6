/*
 * Opens the SDK app-request dialog with the caller's title and message and no preset recipients.
 * It reports the raw result text or the error.
 */
using UnityEngine;
using Facebook;

public class InviteFriends : FacebookAction
{
	private InviteFriendsSuccess _success;
	private string _title;
	private string _message;
	
	
	public InviteFriends(string title, string message, InviteFriendsSuccess success, ErrorCallack fail)
	{
		_title = title;
		_message = message;
		_success = success;
		this.fail = fail;
	}
	
	public override void Execute()
	{
		// Passes int.MaxValue as the recipient limit, so the dialog has no practical cap.
		FB.AppRequest(_message, null, null, null, int.MaxValue, null, _title, Callback);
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
	public delegate void InviteFriendsSuccess(string response);
}
