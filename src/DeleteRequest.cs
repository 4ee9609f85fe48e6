/*
 * Deletes one app request by id with an HTTP DELETE and passes the result text to the success
 * delegate or the error to fail.
 */
using UnityEngine;
using Facebook;

public class DeleteRequest : FacebookAction {

	private DeleteRequestSuccess _success;
	private string _requestId;

	public DeleteRequest(string requestId, DeleteRequestSuccess success = null, ErrorCallack fail = null)
	{
		_requestId = requestId;
		_success = success;
		this.fail = fail;
	}

	public override void Execute()
	{
		// The request id itself is the API path that is deleted.
		FB.API(_requestId, Facebook.HttpMethod.DELETE, Callback, null);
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

	public delegate void DeleteRequestSuccess(string response);
}
