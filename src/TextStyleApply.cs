using System;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class TextStyleApply : MonoBehaviour {
	
	public TextStyle textStyle = null;
	
	public Boolean overrideAlign = true;
	
	/// <summary>
	/// Applies every time it is enabled, including in the editor, since it runs in edit mode.
	/// </summary>
	void OnEnable () {
		applyStyle ();
	}
	
	public void applyStyle() {
		// Without a style or font, nothing is changed and the component stays.
		if (textStyle == null || textStyle.font == null)
			return;
		var text = GetComponent<Text>();
		// apply text style to selected object
		// user need to undo to get back old setting
		text.font = textStyle.font;
		
		text.fontStyle = textStyle.fontStyle;
		text.fontSize = textStyle.fontSize;
		text.color = textStyle.textColor;
		
		// alignment
		if (overrideAlign)
			text.alignment = textStyle.textAnchor;

		// cleanUp
		Shadow[] shadows = GetComponents<Shadow>();
		// Outline derives from Shadow, so this clears both; they are rebuilt below, so applying
		// again doesn't stack effects.
		foreach (Shadow shadow in shadows) {
			// Destroy is deferred to the end of the frame during play; the editor needs
			// DestroyImmediate.
			if (Application.isPlaying) {
				Destroy(shadow);
			} else {
				DestroyImmediate(shadow);
			}
		}
		
		// apply shadow
		if ( textStyle.enableShadow == true ) {
			Shadow shadow = gameObject.AddComponent<Shadow>();
			shadow.effectColor = textStyle.shadowColor;
			shadow.effectDistance = new Vector2(textStyle.shadowDistanceX, textStyle.shadowDistanceY);
		}
		
		// apply outline
		if ( textStyle.enableOutline == true ) {
			Outline outline = gameObject.AddComponent<Outline>();
			
			outline.effectColor = textStyle.outlineColor;
			outline.effectDistance = new Vector2(textStyle.outlineDistanceX, textStyle.outlineDistanceY);
		}

		// should not exist when app is running
		if (Application.isPlaying) {
			// During play the style is applied once, then this component removes itself.
			Destroy(this);
		}
	}
}
