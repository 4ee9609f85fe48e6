/*
 * Keeps the player's gold balance and lifetime spending in two PlayerPreference values and writes
 * the balance to every label in goldLabels. RemoveGold and GiveGold change the balance and rewrite
 * the labels at once. GiveGoldWithAnim adds to the balance right away, but Update counts the
 * labels up from the old value over two seconds. Gold earned over time is collected with
 * AddGoldToGive, read with GetGoldGain and paid out with the animation by GiveGoldToGive.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GoldManager : MonoBehaviour
{

	#region instance
	public static GoldManager Instance
	{
		get { return instance; }
	}
	private static GoldManager instance;

	private GoldManager() {}
	#endregion




	public PlayerPreference GoldAmount;
	public PlayerPreference AllGoldSpent;


	public List<Text> goldLabels;

	private int goldToGiveAnimated;
	private bool AnimatingGold;
	private float animationStart;

	private int goldToGive;

	void Awake ()
	{
		if (GoldManager.instance != null && GoldManager.instance != this) {
			Destroy(this.gameObject);
			Destroy(this);
			return;
		}
		else {
			GoldManager.instance = this;
		}
	}

	public int GetGoldNumber ()
	{
		return GoldAmount.val;
	}

	public bool CanAfford (int price)
	{
		return GoldAmount.val >= price;
	}

	/// <summary>
	/// Spending records the full amount before the balance is clamped. For example, with a balance
	/// of 30, removing 50 adds 50 to AllGoldSpent and leaves the balance at 0.
	/// </summary>
	public void RemoveGold(int amount)
	{

		AllGoldSpent.val += amount;
		GoldAmount.val -= amount;
		if (GoldAmount.val < 0) {
			GoldAmount.val = 0;
		}
		foreach (Text goldLabel in goldLabels) {
			goldLabel.text = "" + GoldAmount.val;
		}
	}

	public void GiveGold(int amount)
	{
		GoldAmount.val += amount;
		foreach (Text goldLabel in goldLabels) {
			goldLabel.text = "" + GoldAmount.val;
		}
	}

	public void GiveGoldWithAnim(int amount)
	{
		// The pending amount adds up across calls, so a second gift during an animation is folded
		// into it and the two-second timer restarts.
		goldToGiveAnimated += amount;
		GoldAmount.val += amount;

		AnimatingGold = true;
		animationStart = Time.time;
	}

	void Start ()
	{
		foreach (Text goldLabel in goldLabels) {
			goldLabel.text = "" + GoldAmount.val;
		}
	}

	public void AddGoldToGive(int _amount)
	{
		goldToGive += _amount;
	}

	public int GetGoldGain()
	{
		return goldToGive;
	}

	public void GiveGoldToGive ()
	{
		GiveGoldWithAnim(goldToGive);
		// Resetting after the payout stops the same earnings from being given twice.
		goldToGive = 0;
	}

	int cpt = 0;
	void Update ()
	{
		// Editor-only shortcut: pressing P grants 50 gold with the animation.
		if (Application.isEditor && Input.GetKeyDown(KeyCode.P)) {
			GiveGoldWithAnim(50);
		}

		// Labels refresh only when cpt is 0, and cpt cycles from 0 to 4, so they update every
		// fifth frame.
		if (AnimatingGold && cpt == 0) {


			float t = Time.time - animationStart;
			// Halving the elapsed time makes t reach 1 after two seconds. Example: giving 100 on a
			// balance of 200 makes the balance 300, and at t = 0.5 the label shows 300 - 50 = 250.
			t /= 2;
			if (t < 1) {
				foreach (Text goldLabel in goldLabels) {
					goldLabel.text = "" + (GoldAmount.val - (int)(goldToGiveAnimated * (1 - t)));
				}
			}
			else {
				AnimatingGold = false;
				goldToGiveAnimated = 0;
				foreach (Text goldLabel in goldLabels) {
					goldLabel.text = "" + GoldAmount.val;
				}
			}
		}
		cpt ++;
		if (cpt > 4) {
			cpt = 0;
		}
	}

}
