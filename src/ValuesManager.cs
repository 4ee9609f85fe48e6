using UnityEngine;

/// <summary>
/// Scene singleton holding the game's tuning values and the overheat upgrade level.
/// </summary>
public class ValuesManager : MonoBehaviour {

	private static ValuesManager _instance;
	public static ValuesManager Instance { get { return _instance; } }

	public float TransitionDuration = 0.3f;
	/// <summary>
	/// Overheat upgrade level, 0 to 5: SurchauffeBar adds one bar per level to its ten.
	/// </summary>
	public PlayerPreference surchauffeLevel;
	/// <summary>
	/// Price of the next level, indexed by the current level.
	/// </summary>
	public int[] surchauffePrices = { 100, 250, 500, 1000, 2000 };

	public float GameDuration = 60f;
	public float RailSpeed = 10f;

	/// <summary>
	/// Goal of each mission, indexed by MissionType.
	/// </summary>
	public int[] missionGoals = { 120, 50, 2000, 600, 100, 30, 10, 10, 5000, 2000 };
	public int missionGold = 100;
	public int missionXp = 200;

	void Awake ()
	{
		if (_instance != null && _instance != this) {
			Destroy(this);
			Destroy(this.gameObject);
			return;
		}
		_instance = this;
	}
}
