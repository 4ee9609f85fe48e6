/*
 * Owns the panels and switches them on or off, refusing while any panel is animating; it also
 * hosts the panels' animation coroutines and supplies screen size in canvas units.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI : MonoBehaviour
{
	
	public float TimeScale = 1;
	public List<Pan> pans;
	
	void Start() {
		foreach (var p in pans) {
			p.SetReadyToShow();
		}
	}
	
	public float width {
		get {
			// Pixels are divided by the canvas scale, so 1080 at scale 2 gives 540, the distance
			// Pan slides elements.
			return Screen.width/FindObjectOfType<Canvas>().scaleFactor;
		}
	}
	
	public float height {
		get {
			return Screen.height/FindObjectOfType<Canvas>().scaleFactor;
		}
	}
	
	
	public void Show( Pan p ) {
		if (inAnim)
			return;
		
		p.gameObject.SetActive( true );
	}
	
	public void Hide( Pan p ) {
		if (inAnim)
			return;

		p.gameObject.SetActive( false );
	}
	
	public void ShowOnly( Pan p ) {
		if (inAnim)
			return;
		foreach ( Pan other in pans ) {
			other.gameObject.SetActive( other == p );
		}
	}

	public bool inAnim {
		get {
			foreach ( Pan other in pans ) {
				if (other.inAnim) {
					return true;
				}
			}
			return false;
		}
	}

	public IEnumerator WaitEndAnim(Action act) {
		while (inAnim) {
			yield return 1;
		}
		act();
	}
}
