/*
 * Opens an app-request dialog that sends the given object to friends as a Send action. It logs the
 * result or error and then reports it.
 */
using UnityEngine;
using Facebook;

public class SendGift : FacebookAction {

	private SendGiftSuccess _success;
	private string _message;
	private string _title;
	private string _objectID;

	public SendGift(string title, string message, string objectId, SendGiftSuccess success = null, ErrorCallack fail = null)
	{
		_success = success;
		this.fail = fail;
		_message = message;
		_objectID = objectId;
		_title = title;
	}

	public override void Execute()
	{
		// Caps the dialog at 100 recipients and tags the request data with "send:" plus the object
		// id, so object id 123 gives "send:123".
		FB.AppRequest(_message, Facebook.OGActionType.Send, _objectID, null, null, 100, "send:" + _objectID, _title, Callback);
	}
	
	protected override void Callback(FBResult result)
	{
		if(result.Error != null)
		{
			Debug.Log(result.Error);
			if(fail != null) fail(result.Error);
		}
		else
		{
			Debug.Log(result.Text);
			if(_success != null) _success(result.Text);
		}
	}
	public delegate void SendGiftSuccess(string response);
}
