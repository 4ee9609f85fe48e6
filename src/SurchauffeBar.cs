/*
 * Runs a heat gauge for the player's shots. Each Shot call adds one unit, and missed clicks call
 * it. A repeating Decrease timer removes one unit every DecreaseRate seconds. When the count
 * reaches MaxLimit the gauge locks for surchauffeTime seconds, until Clean empties it. Update
 * turns a released mouse button into a short coroutine that counts the click as a miss unless
 * touchedSomething was set in the meantime. UpdateVisuel repaints two parallel bar arrays, one per
 * HUD style, from CurrentState. Reset sizes the visible bars from the upgrade level and starts the
 * cooling timer, and Pause and UnPause stop and restart that timer.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class SurchauffeBar : MonoBehaviour {

	private static SurchauffeBar _instance;
	public static SurchauffeBar Instance { get { return _instance; } }

	/// <summary>
	/// Heat units accumulated so far; Shot and Decrease keep it between 0 and MaxLimit.
	/// </summary>
	public int CurrentState;

	public int MaxLimit=10;
	public float DecreaseRate = 0.5f;
	public float surchauffeTime=2f;

	/// <summary>
	/// Parallel bar images for the two HUD styles, always changed together; Reset indexes them up
	/// to 15, so each needs at least 15 entries.
	/// </summary>
	public Image[] barres;

	public Image[] barresPro;
	/// <summary>
	/// Read from the end: UpdateVisuel offsets by 15 minus MaxLimit, so the top bar always takes
	/// Colors[14].
	/// </summary>
	public Color[] Colors;

	public GameObject[] filterList;

	void Awake ()
	{
		// A second instance destroys itself; the stored one stays.
		if (_instance != null && _instance != this)
		{
			Destroy(this);
			Destroy(gameObject);
		}
		else 
		{
			_instance = this;
		}
	}
	void Start(){
	}
	public void Reset(){
		CurrentState = 0;
		// With upgrade level 3, 13 bars show and bars 13 and 14 are hidden.
		int NBbarres = 10 + ValuesManager.Instance.surchauffeLevel.val;
		for(int i=0;i<NBbarres;i++){
			barres[i].gameObject.SetActive(true);
			barresPro[i].gameObject.SetActive(true);
		}
		for(int i=NBbarres;i<15;i++){
			barres[i].gameObject.SetActive(false);
			barresPro[i].gameObject.SetActive(false);
		}
		UpdateVisuel();
		MaxLimit=10+ValuesManager.Instance.surchauffeLevel.val;
		CancelInvoke ("Decrease");
		// Cancelling first keeps a single cooling schedule running.
		InvokeRepeating ("Decrease",DecreaseRate,DecreaseRate);
	}
	public void Pause(){
		CancelInvoke("Decrease");
	}
	public void UnPause(){
		InvokeRepeating ("Decrease",DecreaseRate,DecreaseRate);
	}
	public bool touchedSomething;
	void Update(){


		// Track the mouse position as a world position
		if(Player.Instance.isInGame && !Player.Instance.inTuto && Input.GetMouseButtonUp(0)){
		
			// Generate a ray in the direction that the user is clicking/tapping
			Ray tapRay = Camera.main.ScreenPointToRay(Input.mousePosition);
			// Point 50 units along the click ray, used as the end of the laser.
			Vector3 dest=tapRay.origin + tapRay.direction*50.0f;
			
			StartCoroutine(CountShotIfMissed(dest));
		}
	}

	IEnumerator CountShotIfMissed(Vector3 dest) {
		// The delay gives a hit time to set touchedSomething before the click counts as a miss.
		yield return new WaitForSeconds(0.05f);
		if(!touchedSomething && !Player.Instance.IsPaused && !Player.Instance.isGameOver){
			Player.Instance.TargetMissed();
			// At full heat the miss still counts, but no laser is drawn.
			if(CurrentState<MaxLimit){
				Player.Instance.DrawLazerShot(dest);
			}
			Shot();
		} else {
			// Clearing the flag readies it for the next click.
			touchedSomething = false;
		}
	}

	void TestIfTouchedSomething(){
		if(!touchedSomething && !Player.Instance.IsPaused && !Player.Instance.isGameOver){
			Player.Instance.TargetMissed();
			Shot();
		} else {
			touchedSomething = false;
		}
	}

	public bool canShot(){
		if(CurrentState<MaxLimit){
			return true;
		}
		return false;
	}
	public void Shot(){
		if(Player.Instance.inTuto){
			return;
		}
		// Example with MaxLimit 10: at 9 a shot reaches 10 and starts the lock; a shot during the
		// lock makes 11, plays the overheat sound and falls back to 10 without redrawing.
		CurrentState ++;
		if(CurrentState>MaxLimit){
			if(Player.Instance.isInGame){
				SoundBank.Instance.PlayShoSurchauffe();
			}
			CurrentState = MaxLimit;
		} else {
			UpdateVisuel();
			if(Player.Instance.isInGame){
				SoundBank.Instance.PLayShot();
			}
			if(CurrentState==MaxLimit){
				SoundBank.Instance.PlaySurchauffeMalus();
				CancelInvoke ("Decrease");
				if(HudManager.Instance.useProHud.val){
					GameProHud.Instance.surchauffeLabel.gameObject.SetActive(true);
				} else {
					GameHud.Instance.surchauffeLabel.gameObject.SetActive(true);
				}
				for(int i=0;i<filterList.Length;i++){
					filterList[i].SetActive(true);
				}
				// Filters blink every 0.35 s until Clean cancels this.
				InvokeRepeating("FilterAnim",.35f,.35f);

				Invoke("Clean",surchauffeTime);
			} else {
				// Restarting the timer delays cooling by a full DecreaseRate after every shot.
				CancelInvoke ("Decrease");
				InvokeRepeating ("Decrease",DecreaseRate,DecreaseRate);
			}
		}
	}


	/// <summary>
	/// Fills the gauge and locks it as a full shot would, but without the filter blinking.
	/// </summary>
	public void ForceSurchauffe(){
		SoundBank.Instance.PlaySurchauffeMalus();

		CurrentState = MaxLimit;
		UpdateVisuel();

		CancelInvoke ("Decrease");


		if(HudManager.Instance.useProHud.val){
			GameProHud.Instance.surchauffeLabel.gameObject.SetActive(true);
		} else {
			GameHud.Instance.surchauffeLabel.gameObject.SetActive(true);
		}
		Invoke("Clean",surchauffeTime);
	}

	public void Clean(){
		if(HudManager.Instance.useProHud.val){
			GameProHud.Instance.surchauffeLabel.gameObject.SetActive(false);
		} else {
			GameHud.Instance.surchauffeLabel.gameObject.SetActive(false);
		}
		CurrentState = 0;
		UpdateVisuel();
		
		// An UnPause during the lock has already restarted cooling.
		CancelInvoke ("Decrease");
		InvokeRepeating ("Decrease",DecreaseRate,DecreaseRate);

		// Blinking may have left each filter on or off, so all are switched off explicitly.
		CancelInvoke("FilterAnim");
		for(int i=0;i<filterList.Length;i++){
			filterList[i].SetActive(false);
		}
	}
	public void FilterAnim(){
		for(int i=0;i<filterList.Length;i++){
			filterList[i].SetActive(!filterList[i].activeSelf);
		}
	}

	public void Decrease(){
		CurrentState --;
		// At zero the count stays zero and the bars are not redrawn.
		if(CurrentState<0){
			CurrentState = 0;
		} else {
			UpdateVisuel();
		}
	}

	private void UpdateVisuel(){

		// Example: MaxLimit 12 gives Offset 3, so bar 0 takes Colors[3] and bar 11 takes
		// Colors[14]; bars from CurrentState up to MaxLimit turn white.
		int Offset=15-MaxLimit;
		for(int i=0;i<CurrentState;i++){
			barres[i].color=Colors[i+Offset];
			barresPro[i].color=Colors[i+Offset];
		}
		if(CurrentState<MaxLimit){
			for(int i=CurrentState;i<MaxLimit;i++){
				barres[i].color=Color.white;
				barresPro[i].color=Color.white;
			}
		}
	}
}
