/*
 * Sends an app request with a title and message to one or more recipients through the SDK, passing
 * the result text to the success delegate or the error text to fail.
 */
using UnityEngine;
using Facebook;

public class AppRequest : FacebookAction {

	private AppRequestSuccess _success;
	private string _title;
	private string _message;
	private string[] _to;

	/// <summary>
	/// A single recipient becomes a one-element array for the main constructor.
	/// </summary>
	public AppRequest(string title, string message, string to, AppRequestSuccess success = null, ErrorCallack fail = null)
		: this(title, message, new string[] { to }, success, fail)
	{
	}

	public AppRequest(string title, string message, string[] to, AppRequestSuccess success = null, ErrorCallack fail = null)
	{
		_title = title;
		_message = message;
		_to = to;
		_success = success;
		this.fail = fail;
	}

	public override void Execute()
	{
		FB.AppRequest(_message, _to, null, null, null, "", _title, Callback);
	}

	protected override void Callback(FBResult result)
	{
		// A non-null Error takes the fail path; either delegate may be null, and then nothing is
		// called.
		if(result.Error != null)
		{
			if(fail != null) fail(result.Error);
		}
		else
		{
			if(_success != null) _success(result.Text);
		}
	}

	public delegate void AppRequestSuccess(string response);
}
