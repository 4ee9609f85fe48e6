/*
 * Sells the overheat upgrade one level at a time: Show fills the labels, enables the canvas and
 * slides the animated parts in; Hide slides them out and disables the canvas once the transition
 * time has passed; BuyClicked refuses at the top level or when gold falls short, and otherwise
 * spends the price and raises the level.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Shop screen: sells the overheat upgrade, one level at a time, up to SurchauffeBar's five.
/// </summary>
public class ShopHud : Hud {
	private const int MaxLevel = 5;
	private Canvas myCanvas;
	public List<GEAnim> animated;
	public Text levelLabel;
	public Text priceLabel;

	void Start ()
	{
		myCanvas = GetComponent<Canvas>();
		for(int i = 0 ; i < animated.Count; ++i)
		{
			// Both tweens take TransitionDuration with no delay, so the slide-out ends just as the
			// Invoke in Hide disables the canvas.
			animated[i].m_MoveIn.Time = ValuesManager.Instance.TransitionDuration;
			animated[i].m_MoveIn.Delay = 0;
			animated[i].m_MoveOut.Time = ValuesManager.Instance.TransitionDuration;
			animated[i].m_MoveOut.Delay = 0;
		}
	}

	public override void Hide()
	{
		for(int i = 0 ; i <  animated.Count; ++i)
		{
			animated[i].MoveOut();
		}
		Invoke("hideAfterAnim",ValuesManager.Instance.TransitionDuration);
	}

	private void hideAfterAnim()
	{
		myCanvas.enabled = false;
	}

	public override void Show()
	{
		UpdateLabels();
		myCanvas.enabled = true;
		for(int i = 0 ; i <  animated.Count; ++i)
		{
			animated[i].MoveIn();
		}
	}

	private void UpdateLabels()
	{
		int level = ValuesManager.Instance.surchauffeLevel.val;
		levelLabel.text = level + "/" + MaxLevel;
		// With the default prices, level 2 gives "2/5" and "500", while level 5 gives "5/5" and
		// "-", since there is no sixth price to index.
		priceLabel.text = level < MaxLevel ? "" + ValuesManager.Instance.surchauffePrices[level] : "-";
	}

	public void BuyClicked()
	{
		int level = ValuesManager.Instance.surchauffeLevel.val;
		string title = TextManager.translate["shop_title"];
		if (level >= MaxLevel) {
			HudManager.Instance.ShowMessagePopup(title, TextManager.translate["shop_max_level"]);
			return;
		}
		int price = ValuesManager.Instance.surchauffePrices[level];
		if (!GoldManager.Instance.CanAfford(price)) {
			HudManager.Instance.ShowMessagePopup(title, TextManager.translate["shop_not_enough_gold"]);
			return;
		}
		GoldManager.Instance.RemoveGold(price);
		ValuesManager.Instance.surchauffeLevel.val++;
		UpdateLabels();
	}
}
