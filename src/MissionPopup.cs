using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Message popup with no extra behaviour; its empty Start and Update override the base ones.
/// </summary>
public class MissionPopup : MessagePopup {

	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update () {
	
	}
}
