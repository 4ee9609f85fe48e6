/*
 * Sends a GET to the Graph API path given by the caller, then passes the raw response text to
 * success or the error string to fail.
 */
using UnityEngine;
using Facebook;
using SimpleJSON;

public class GetQuery : FacebookAction
{
	private GetQuerySuccess _success;
    private string _query;

    public GetQuery(string query, GetQuerySuccess success = null, ErrorCallack fail = null)
    {
        _query = query;
		_success = success;
		this.fail = fail;
    }
	
	public override void Execute()
	{
        FB.API(_query, Facebook.HttpMethod.GET, Callback);
	}
	
	protected override void Callback(FBResult result)
	{
		if(result.Error != null)
		{
			if(fail != null) fail(result.Error);
		}
		else{
				if(_success != null)
					_success(result.Text);
		}
	}
	
	public delegate void GetQuerySuccess(string reponse);
}
