/*
 * Posts the player's score to me/scores once publish_actions is granted, and asks for that
 * permission on the first run that lacks it.
 */
using UnityEngine;
using Facebook;
using System.Collections.Generic;

public class SubmitScore : FacebookAction {

	private SubmitScoreSuccess _success;
	private int _score;

	public SubmitScore(int score, SubmitScoreSuccess success = null, ErrorCallack fail = null)
    {
        _score = score;
		_success = success;
		this.fail = fail;
    }

	public override void Execute()
	{
        bool have_permission = Permission.containsPermission(enumPermission.publish_actions);

        if (have_permission)
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            // Sends the score as a decimal string, so 1500 becomes "1500".
            param.Add("score", _score.ToString());
            FB.API("/me/scores", Facebook.HttpMethod.POST, Callback, param);
        }
        else if (askedPermission)
        {
			if(fail != null) fail(FacebookError.NoPermission.ToString());
		}
        else
        {
            // Set before asking, so a later Execute on this same object that still lacks
            // publish_actions fails with NoPermission rather than asking again. After a grant,
            // Permission reruns Execute and the post goes ahead.
            askedPermission = true;
            Permission p = new Permission();
            p.askPermission(enumPermission.publish_actions, this);
        }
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
	
	public delegate void SubmitScoreSuccess(string response);
}
