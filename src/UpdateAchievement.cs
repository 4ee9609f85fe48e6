/*
 * Posts one field name and value to the Graph object whose id is given, and reports the raw
 * response or the error string.
 */
using UnityEngine;
using Facebook;
using System.Collections.Generic;

public class UpdateAchievement : FacebookAction {

	private UpdateAchievementSuccess _success;
	private string _id, _name, _value;

	public UpdateAchievement(string id, string name, string value, UpdateAchievementSuccess success = null, ErrorCallack fail = null)
    {
        _id = id;
        _name = name;
		_value = value;
		_success = success;
		this.fail = fail;
    }

	public override void Execute()
	{
		Dictionary<string, string> param = new Dictionary<string, string>();
		// Dictionary.Add throws on a null field name, and FacebookPlugin checks only the id before
		// building this action.
		param.Add(_name, _value);
		
		FB.API(_id, Facebook.HttpMethod.POST, Callback, param);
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
	
	public delegate void UpdateAchievementSuccess(string response);
}
