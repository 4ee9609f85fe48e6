using UnityEngine;

/// <summary>
/// Scene singleton owning the player's saved xp; xp is queued during the results and given at once.
/// </summary>
public class RankManager : MonoBehaviour {

	private static RankManager _instance;
	public static RankManager Instance { get { return _instance; } }

	public PlayerPreference xp;

	private int xpToGive;

	void Awake ()
	{
		if (_instance != null && _instance != this) {
			Destroy(this);
			Destroy(this.gameObject);
			return;
		}
		_instance = this;
	}

	public void AddXpToGive (int amount)
	{
		xpToGive += amount;
	}

	public int GetXpGain ()
	{
		return xpToGive;
	}

	public void GiveXp (int amount)
	{
		xp.val += amount;
		xpToGive = 0;
	}
}
