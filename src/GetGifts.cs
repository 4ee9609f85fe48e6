/*
 * Reads the player's app requests and keeps the "send:" ones, passing their request, sender and
 * object ids to the success delegate or errors to fail. Its static ReadRequests filters by prefix
 * and is shared with GetAskGifts.
 */
using System.Collections.Generic;
using UnityEngine;
using Facebook;
using SimpleJSON;

public class GetGifts : FacebookAction {

	private GetGiftsSuccess _success;

	public GetGifts(GetGiftsSuccess success = null, ErrorCallack fail = null)
	{
		_success = success;
		this.fail = fail;
	}

	public override void Execute()
	{
		FB.API("me/apprequests", Facebook.HttpMethod.GET, Callback, null);
	}

	protected override void Callback(FBResult result)
	{
		if(result.Error != null)
		{
			if(fail != null) fail(result.Error);
		}
		else
		{
			string[] requestIds, fromIds, objectIds;
			// Only requests tagged "send:" count as gifts here.
			ReadRequests(result.Text, "send:", out requestIds, out fromIds, out objectIds);
			if(_success != null) _success(requestIds, fromIds, objectIds);
		}
	}

	/// <summary>
	/// Keeps the app requests whose data starts with kind ("send:" from SendGift, "ask:" from
	/// AskGift); the object id is the rest of the data.
	/// </summary>
	public static void ReadRequests(string text, string kind, out string[] requestIds, out string[] fromIds, out string[] objectIds)
	{
		JSONNode data = JSON.Parse(text)["data"];
		// The three lists fill together, so index i of each output array describes the same
		// request.
		List<string> ids = new List<string>(), from = new List<string>(), objects = new List<string>();
		for(int i = 0; i < data.Count; i++)
		{
			string d = data[i]["data"];
			// Requests with no data, or data with another prefix, are skipped without touching any
			// list.
			if(d == null || !d.StartsWith(kind)) continue;
			ids.Add(data[i]["id"]);
			from.Add(data[i]["from"]["id"]);
			// Removes the prefix to get the object id. Example: data "send:7" with kind "send:"
			// gives object id "7".
			objects.Add(d.Substring(kind.Length));
		}
		requestIds = ids.ToArray();
		fromIds = from.ToArray();
		objectIds = objects.ToArray();
	}

	public delegate void GetGiftsSuccess(string[] requestIds, string[] fromIds, string[] objectIds);
}
