/*
 * Posts an achievement URL to me/achievements as the "achievement" field and reports the raw
 * result or error.
 */
using UnityEngine;
using Facebook;
using System.Collections.Generic;

public class UnlockAchievement : FacebookAction {

	private UnlockAchievementSuccess _success;
	private string _url;

	public UnlockAchievement(string url, UnlockAchievementSuccess success = null, ErrorCallack fail = null)
    {
        _url = url;
		_success = success;
		this.fail = fail;
    }

	public override void Execute()
	{
		// An empty URL returns without calling success or fail, so the caller gets no reply.
		if(string.IsNullOrEmpty(_url)) return;

		Dictionary<string, string> param = new Dictionary<string, string>();
		param.Add("achievement", _url);
		
		FB.API("/me/achievements", Facebook.HttpMethod.POST, Callback, param);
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
	
	public delegate void UnlockAchievementSuccess(string response);
}
