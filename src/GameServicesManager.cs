/*
 * Holds the achievement identifier strings for the game as public fields on a single scene object,
 * reachable through the static Instance property. Each field carries the [achievment] attribute
 * and is grouped by theme and threshold: combo, rank, target, score, distance, upgrade, social
 * actions and accuracy. Because the fields are public on a MonoBehaviour, Unity serializes them,
 * so their values come from the inspector. Awake keeps one instance, and Start and Update do
 * nothing.
 */
using UnityEngine;

public class GameServicesManager : MonoBehaviour {

	public static GameServicesManager Instance
	{
		get { return instance; }
	}
	private static GameServicesManager instance;

	/// <summary>
	/// Each field's number is the threshold it stands for within its group, for example combo10
	/// through combo50.
	/// </summary>
	[achievment]
	public string combo10;
	[achievment]
	public string combo20;
	[achievment]
	public string combo30;
	[achievment]
	public string combo40;
	[achievment]
	public string combo50;

	[achievment]
	public string rank5;
	[achievment]
	public string rank10;
	[achievment]
	public string rank15;
	[achievment]
	public string rank20;
	[achievment]
	public string rank25;
	[achievment]
	public string rank30;
	[achievment]
	public string rank35;
	[achievment]
	public string rank40;
	[achievment]
	public string rank45;
	[achievment]
	public string rank50;

	[achievment]
	public string targetGame20;
	[achievment]
	public string targetGame50;
	[achievment]
	public string targetGame75;
	[achievment]
	public string targetGame100;
	[achievment]
	public string targetGame150;

	[achievment]
	public string scoreGame500;
	[achievment]
	public string scoreGame1000;
	[achievment]
	public string scoreGame2000;
	[achievment]
	public string scoreGame3500;
	[achievment]
	public string scoreGame5000;
	[achievment]
	public string scoreGame10000;
	[achievment]
	public string scoreGame15000;

	[achievment]
	public string distance1000;
	[achievment]
	public string distance2000;
	[achievment]
	public string distance3000;
	[achievment]
	public string distance4000;
	[achievment]
	public string distance5000;

	[achievment]
	public string upgrade1;
	[achievment]
	public string upgrade5;
	[achievment]
	public string upgrade10;
	[achievment]
	public string upgrade15;
	[achievment]
	public string upgrade20;
	[achievment]
	public string upgrade25;

	[achievment]
	public string share;
	[achievment]
	public string facebook;
	[achievment]
	public string moreGame;

	[achievment]
	public string Accuracy60;
	[achievment]
	public string accuracy70;
	[achievment]
	public string accuracy80;
	[achievment]
	public string accuracy90;
	[achievment]
	public string accuracy100;


	/// <summary>
	/// The first copy to run Awake becomes Instance. Any later copy destroys its GameObject and
	/// component, so Instance keeps pointing at the first one.
	/// </summary>
	void Awake ()
	{
		if (GameServicesManager.instance != null && GameServicesManager.instance != this) {
			Destroy(this.gameObject);
			Destroy(this);
			return;
		}
		else {
			GameServicesManager.instance = this;
		}
	}



	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

}
