/*
 * Fetches a user's profile picture as a texture and serves repeat requests from a static cache
 * keyed by id. On a miss it asks the Graph API for a 128x128 picture URL, downloads the image in a
 * coroutine started on FacebookPlugin.Instance, and caches it before calling success.
 */
using UnityEngine;
using System.Collections;
using System;
using Facebook;
using System.Collections.Generic;

public class GetPicture : FacebookAction
{
	private string _ID;
	private string _url;
	private GetPictureSuccess _success;

	[Serializable]
	public class Pict
	{
		public string url;
		public Texture2D texture;
		public Pict(string _url, Texture2D _texture)
		{
			url = _url;
			texture = _texture;
		}
	}
	
	/// <summary>
	/// Shared by all instances and never cleared. Each entry holds the URL and the downloaded
	/// texture.
	/// </summary>
	public static Dictionary<string, Pict> pictures = new Dictionary<string, Pict>();

	public GetPicture(string ID, GetPictureSuccess success, ErrorCallack fail)
	{
		_ID = ID;
		_success = success;
		this.fail = fail;
	}

	public override void Execute()
	{
		// A cache hit calls success synchronously, before Execute returns; a miss answers later.
		if(pictures.ContainsKey(_ID))
		{
			if(_success != null) _success(_ID, pictures[_ID].url, pictures[_ID].texture);
			return;
		}
		FB.API(_ID + "/picture?redirect=false&width=128&height=128", Facebook.HttpMethod.GET, Callback, null);
	}
	
	protected override void Callback(FBResult result)
	{
		if(result.Error != null)
		{
			// Failures pass the requested id to fail, not the error text.
			if(fail != null) fail(_ID);
		}
		else
		{
			SimpleJSON.JSONNode json = SimpleJSON.JSON.Parse(result.Text);
			_url = (string)json["data"]["url"];
			FacebookPlugin.Instance.StartCoroutine(getTextureByUrl());
		}
	}
	
	private IEnumerator getTextureByUrl()
	{
		WWW www = new WWW(_url);
		yield return www;
		if(www.texture == null){
			if(fail != null) fail(_ID);
		}
		else{
			// Two requests for the same uncached id may both complete, since each checked the
			// cache before either stored; the later one overwrites.
			pictures[_ID] = new Pict(_url, www.texture);
			
			if(_success != null) _success(_ID, _url, www.texture);
		}
	}
	
	public delegate void GetPictureSuccess(string id, string url, Texture2D texture);
}
