/*
 * Reads the app's scores, sorts the players by score from highest to lowest, and passes ids, names
 * and scores as three arrays aligned by index; errors go to fail.
 */
using System.Linq;
using UnityEngine;
using Facebook;
using SimpleJSON;

public class GetAllAppScore : FacebookAction {

	private GetAllAppScoreSuccess _success;

	public GetAllAppScore(GetAllAppScoreSuccess success = null, ErrorCallack fail = null)
	{
		_success = success;
		this.fail = fail;
	}

	public override void Execute()
	{
		FB.API("app/scores", Facebook.HttpMethod.GET, Callback, null);
	}

	/// <summary>
	/// Hands on the players best first; equal scores keep the order the server gave.
	/// </summary>
	protected override void Callback(FBResult result)
	{
		if(result.Error != null)
		{
			if(fail != null) fail(result.Error);
		}
		else
		{
			JSONNode data = JSON.Parse(result.Text)["data"];
			// Sorts indices rather than entries; OrderByDescending is stable. Example: scores [5,
			// 9, 5] give order [1, 0, 2].
			int[] order = Enumerable.Range(0, data.Count).OrderByDescending(i => data[i]["score"].AsInt).ToArray();

			string[] ids = new string[order.Length];
			string[] names = new string[order.Length];
			int[] scores = new int[order.Length];
			for(int i = 0; i < order.Length; i++)
			{
				// Slot i of each output array comes from the entry at sorted position i.
				JSONNode entry = data[order[i]];
				ids[i] = entry["user"]["id"];
				names[i] = entry["user"]["name"];
				scores[i] = entry["score"].AsInt;
			}
			if(_success != null) _success(ids, names, scores);
		}
	}

	public delegate void GetAllAppScoreSuccess(string[] ids, string[] names, int[] scores);
}
