/*
 * Singleton tutorial popup. ShowTuto uses the base Show. HideTuto sets SurchauffeBar's
 * touchedSomething flag, hides through the base Hide, and then tells the player to leave the
 * tutorial.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutoPopup : MessagePopup {

	private static TutoPopup _instance;
	
	public static TutoPopup Instance {
		get { return _instance; }
	}
	
	void Awake()
	{
		if (_instance != null && _instance != this) {
			Destroy (this);
			Destroy (this.gameObject);
			return;
		} else {
			_instance = this;
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void ShowTuto()
	{
		Show ();
	}
	
	public void HideTuto()
	{
		SurchauffeBar.Instance.touchedSomething = true;
		Hide();
		Player.Instance.LeaveTuto ();
	}
}
