/*
 * Logs the user in with a fixed set of read permissions, reports the outcome, and then refreshes
 * the shared permission list.
 */
using UnityEngine;
using Facebook;
using System.Text;

public class Login : FacebookAction {

	private LoginSuccess _success;

    public Login(LoginSuccess success = null, ErrorCallack fail = null)
    {
        _success = success;
		this.fail = fail;
    }

    public override void Execute()
    {
        // Builds "public_profile,email,user_friends,user_games_activity", the comma-separated
        // scope string that FB.Login takes.
        StringBuilder builder = new StringBuilder();
        builder.Append(enumPermission.public_profile.ToString());
        builder.Append(",");
        builder.Append(enumPermission.email.ToString());
        builder.Append(",");
        builder.Append(enumPermission.user_friends.ToString());
        builder.Append(",");
        builder.Append(enumPermission.user_games_activity.ToString());
        FB.Login(builder.ToString(), Callback);
    }
	
	protected override void Callback(FBResult result)
    {
        if (result.Error != null)
        {
            if (fail != null)
                fail(result.Error);
        }
        else if (!FB.IsLoggedIn)
        {
            if (fail != null)
                fail(FacebookError.Cancelled.ToString());
        }
        else
        {
			if (_success != null)
				_success(result.Text);
			// This runs after success and completes asynchronously, so Permission.permissions may
			// still hold the old list inside the success callback.
			Permission.getApiPermissions();
		}
    }
	
	public delegate void LoginSuccess(string reponse);
}
