/*
 * Opens the SDK feed dialog with the caller's link, text and action fields, and reports the raw
 * result or the error. The arguments are stored and passed through unchanged.
 */
using UnityEngine;
using Facebook;

public class StatusFeed : FacebookAction {

	private StatusFeedSuccess _success;
	private string _feedToId, _feedLink, _pictureLink, _name, _caption, _description, _feedMediaSource, _feedActionName, _feedActionLink, _feedRef;

	public StatusFeed(string feedToId, string feedLink, string pictureLink, string name, string caption, string description,
						string feedMediaSource, string feedActionName, string feedActionLink, string feedRef, StatusFeedSuccess success = null, ErrorCallack fail = null)
    {
        _feedToId = feedToId;
        _feedLink = feedLink;
        _pictureLink = pictureLink;
        _name = name;
        _caption = caption;
        _description = description;
        _feedMediaSource = feedMediaSource;
        _feedActionName = feedActionName;
        _feedActionLink = feedActionLink;
        _feedRef = feedRef;
		_success = success;
		this.fail = fail;
    }

    public override void Execute()
    {
        // The constructor takes pictureLink before name, but FB.Feed receives name, caption and
        // description before the picture link. The order on this line must therefore follow the
        // SDK's parameters, not the constructor's.
        FB.Feed(_feedToId, _feedLink, _name, _caption, _description, _pictureLink, _feedMediaSource, _feedActionName, _feedActionLink, _feedRef, null, Callback);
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
	public delegate void StatusFeedSuccess(string response);
}
