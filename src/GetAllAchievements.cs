/*
 * Reads the app's achievements with a GET on "app/achievements" and passes the raw response text
 * to the success delegate or the error to fail.
 */
using UnityEngine;
using Facebook;

public class GetAllAchievements : FacebookAction {

	private GetAllAchievementsSuccess _success;

	public GetAllAchievements(GetAllAchievementsSuccess success = null, ErrorCallack fail = null)
	{
		_success = success;
		this.fail = fail;
	}

	public override void Execute()
	{
		FB.API("app/achievements", Facebook.HttpMethod.GET, Callback, null);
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

	public delegate void GetAllAchievementsSuccess(string response);
}
