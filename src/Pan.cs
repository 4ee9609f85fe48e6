/*
 * Plays enter and exit animations for a panel's UI elements: enabling this object starts the in
 * animation and disabling it starts the out one. Each run is a coroutine hosted on the UI
 * component, so it keeps going after this object is disabled, and starting a new run stops the
 * previous one. Each Anim entry records its rest state once, then every frame turns elapsed time
 * into a clamped progress and applies its transition until all entries report they are done.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;
using System.Collections;

[RequireComponent(typeof(BackButton))]
public class Pan : MonoBehaviour {

	public UI ui;
	public List<Anim> anim;

	/// <summary>
	/// Iterator of the running animation, kept so the next start can stop it on ui.
	/// </summary>
	IEnumerator exAnim;

	private bool initialized=false;
	void OnEnable() {
		// animation
		startAnim (true);
	}

	void OnDisable() {
		startAnim (false);
	}
	
	void startAnim(bool a) {
		if (exAnim != null) {
			// reset Anim if any
			if (ui) ui.StopCoroutine(exAnim);
		}
		exAnim = IEAnim (a);

		if (ui && ui.gameObject.activeSelf) {
			// Play Anim
			ui.StartCoroutine (exAnim);
		}
	}

	[Serializable]
	public class Anim {

		public RectTransform rect;
		public MaskableGraphic layoutElement;
		public GameObject toDisable;
		public Button.ButtonClickedEvent run;
		
		public Lerp lerpIN;
		public Lerp lerpOut;
		
		public float delayIn;
		public float delayOut;
		public float timeIn;
		public float timeOut;

		public Transition mode;
		public Active active = Active.InOut;

		[HideInInspector]
		public Vector3 initialScale;

		[HideInInspector]
		public Vector2 exoffsetMin;
		
		[HideInInspector]
		public Vector2 exoffsetMax;

		[HideInInspector]
		public float exalpha;

		public void init() {
			if (rect != null) {
				exoffsetMin = rect.offsetMin;
				exoffsetMax = rect.offsetMax;

				initialScale = rect.localScale;
			}
			if (layoutElement != null) {
				exalpha = layoutElement.color.a;
			}
		}

		void move(float f, Vector2 v) {
			if (rect != null) {
				rect.offsetMin = exoffsetMin + v*f;
				rect.offsetMax = exoffsetMax + v*f;
			}
		}

		public bool playAnim(UI ui, float dt, bool in_) {
			if (in_ && active == Active.Out) return false; 
			if (!in_ && active == Active.In) return false; 

			if (in_) {
				// Turns elapsed seconds into progress: with delayIn 0.2, timeIn 0.5 and 0.45 s
				// elapsed this gives 0.5; it is negative before the delay and 1 or more once
				// finished.
				dt = (dt-delayIn) / timeIn;
			} else {
				dt = (dt-delayOut) / timeOut;
			}
			float a = Mathf.Clamp01(dt);
			if (in_) {
				if (lerpIN != null) {
					a = lerpIN.curve.Evaluate(a);
				}
			} else {
				if (lerpOut != null) {
					// The out curve is read backwards, so an out animation plays the curve's shape
					// in reverse.
					a = lerpOut.curve.Evaluate(1-a);
				}
			}



			switch (mode) {
			case Transition.Disable:
				// With dt -1, as SetReadyToShow passes, the target is switched off before the in
				// starts; it is switched off again once the out reaches 1.
				bool end = (in_ && dt < 0) || (!in_ && dt >= 1);
				toDisable.SetActive(! end);
				break;
			case Transition.FadeOut:
				if (layoutElement != null) {
					layoutElement.color = new Color(layoutElement.color.r, layoutElement.color.g, layoutElement.color.b, exalpha*a);
				}
				break;
			case Transition.MoveToBottom:
				// The offset is a full screen height at progress 0 and zero at 1, so the element
				// slides to its rest position as progress rises.
				move(1f-a, new Vector2(0, -ui.height));
				break;
			case Transition.MoveToLeft:
				move(1f-a, new Vector2(-ui.width, 0));
				break;
			case Transition.MoveToRight:
				move(1f-a, new Vector2(ui.width, 0));
				break;
			case Transition.MoveToTop:
				move(1f-a, new Vector2(0, ui.height));
				break;
			case Transition.ScaleToZero:
				if (rect != null) {
					rect.localScale = initialScale * a;
				}
				break;
			case Transition.Action:
				// Runs only once, because the entry returns false on this same call and is
				// dropped.
				if (dt >= 1) {
					run.Invoke();
				}
				break;
			}

			// True while unfinished; IEAnim keeps only entries that return true, and entries
			// filtered out by active return false at once.
			return dt < 1;
		}

	}

	public enum Transition {
		MoveToLeft,
		MoveToRight,
		MoveToTop,
		MoveToBottom,
		ScaleToZero,
		FadeOut,
		Disable,
		Action
	}

	public enum Active {
		InOut,
		In,
		Out
	}

	
	public void SetReadyToShow() {
		testInit ();
		// prepare for animation in
		if (! gameObject.activeInHierarchy) {
			foreach (var l in anim) {
				// With -1, progress clamps to 0, so each entry takes its pre-entry state, such as
				// fully shifted off screen, transparent or scaled to zero.
				l.playAnim(ui, -1, true);
			}
		}
	}

	public bool inAnim {
		get { 
			return inAnim_;
		}
	}

	bool inAnim_ = false;

	// Animation Iterator, Start Dísplay
	IEnumerator IEAnim(bool in_) {
		float startTime = Time.time;

		inAnim_ = true;
		testInit ();
		yield return 1;

		var l = new List<Anim>(anim);
		bool tocontinue;
		do {
			// Elapsed time since the start, scaled by ui.TimeScale, is shared by all remaining
			// entries.
			float dt = (Time.time - startTime ) * ui.TimeScale;
			tocontinue = false;
			List<Anim> l2 = new List<Anim>(); 
			foreach (var a in l) {
				if ( a.playAnim(ui,dt,in_)) {
					tocontinue=true;
					l2.Add(a);
				}
			}
			l = l2;

			yield return 1;
		} while (tocontinue);

		inAnim_ = false;
	}

	/// <summary>
	/// The rest state is captured once, before any animation moves the elements; capturing it later
	/// would store a displaced position as the rest one.
	/// </summary>
	private void testInit() {
		if (! initialized) {
			initialized = true;
			foreach (var l in anim) {
				l.init();
			}
		}
	}


}
