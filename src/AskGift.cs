/*
 * Sends an AskFor app request for one object id, tagging the request data with "ask:" and the id,
 * then passes the result text to the success delegate or the error to fail, logging either.
 */
using UnityEngine;
using Facebook;

public class AskGift : FacebookAction {

	private AskGiftSuccess _success;
	private string _message;
	private string _title;
	private string _objectID;

	public AskGift(string title, string message, string objectId, AskGiftSuccess success = null, ErrorCallack fail = null)
	{
		_success = success;
		this.fail = fail;
		_message = message;
		_objectID = objectId;
		_title = title;
	}

	public override void Execute()
	{
		// The "ask:" prefix is what GetAskGifts looks for when it reads requests back through
		// GetGifts.ReadRequests.
		FB.AppRequest(_message, Facebook.OGActionType.AskFor, _objectID, null, null, 100, "ask:" + _objectID, _title, Callback);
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
	public delegate void AskGiftSuccess(string response);
}
