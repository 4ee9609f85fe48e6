/*
 * Uploads a saved screenshot with a message to the user's photos. If publish_actions or
 * user_photos is missing, it asks for them once.
 */
using UnityEngine;
using Facebook;
using System.IO;

public class SendScreenShot : FacebookAction 
{
	private SendScreenShotSuccess _success;
    private string _message, _name;

    public SendScreenShot(string message, string name, SendScreenShotSuccess success = null, ErrorCallack fail = null)
    {
        _message = message;
        _name = name;
		_success = success;
		this.fail = fail;
    }

	public override void Execute()
	{
        // Both permissions are needed. If either is absent, the first run asks for them and hands
        // itself to Permission, which calls Execute again after a grant. A later Execute on this
        // same object that still lacks them fails with NoPermission.
        bool have_permission = Permission.containsPermission(enumPermission.publish_actions) && Permission.containsPermission(enumPermission.user_photos);
        if (have_permission)
        {
            // Reads the file at Application.persistentDataPath joined with the name;
            // File.ReadAllBytes throws if the file is absent.
            string screenShotPath = Application.persistentDataPath + "/" + _name;

            byte[] ss_bytes = File.ReadAllBytes(screenShotPath);


            WWWForm wwwForm = new WWWForm();
            wwwForm.AddBinaryData("image", ss_bytes, screenShotPath);
            wwwForm.AddField("message", _message);

            FB.API("me/photos", HttpMethod.POST, Callback, wwwForm);
        }
        else if (askedPermission)
        {
            if (fail != null)
                fail(FacebookError.NoPermission.ToString());
        }
        else
        {
            askedPermission = true;
            Permission p = new Permission();
            p.askPermissions(new enumPermission[] { enumPermission.publish_actions, enumPermission.user_photos }, this);
        }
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
	public delegate void SendScreenShotSuccess(string response);
}
