using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the friends screen: face, name and score of a player.
/// </summary>
public class FacebookFriend : MonoBehaviour {

	public Image FriendFaceImg;
	public Text FriendNameLbl;
	public Text FriendScoreLbl;

	/// <summary>
	/// The labels are filled at once; the face comes when the picture arrives (at once when cached).
	/// </summary>
	public void SetFriend(string id, string name, int score)
	{
		FriendNameLbl.text = name;
		FriendScoreLbl.text = score.ToString();
		FacebookPlugin.Instance.getPicture(id, PictureLoaded, null);
	}

	void PictureLoaded(string id, string url, Texture2D texture)
	{
		FriendFaceImg.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
	}
}
