/*
 * Sends a POST to the caller's Graph API path with the dictionary as form fields, then passes the
 * raw response or the error string to the callbacks.
 */
using UnityEngine;
using Facebook;
using System.Collections.Generic;

public class PostQuery : FacebookAction {

	private PostQuerySuccess _success;
    private string _query;
    private Dictionary<string, string> _data;

    public PostQuery(string query, Dictionary<string, string> data, PostQuerySuccess success = null, ErrorCallack fail = null)
    {
        _query = query;
        _data = data;
		_success = success;
		this.fail = fail;
    }
	
	public override void Execute()
	{
        // FacebookPlugin.postQuery drops empty queries before building this action, so one made
        // there always has a path.
        FB.API(_query, Facebook.HttpMethod.POST, Callback, _data);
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
	
	public delegate void PostQuerySuccess(string reponse);
}
