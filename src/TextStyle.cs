/*
 * Reusable text settings asset holding font, size, color, alignment and optional shadow and
 * outline; TextStyleApply copies it onto a Text.
 */
using System;
using UnityEngine;

public class TextStyle : ScriptableObject {

	public FontStyle fontStyle;
	
	public TextAnchor textAnchor;

	[Header("Shadow")]
	public Boolean enableShadow = false;
	
	[Header("Outline")]
	public Boolean enableOutline = false;

	[Header("Font")]
	public Font font = (Font)Resources.GetBuiltinResource(typeof(Font), "Arial.ttf");
	public int fontSize = 24;
	public Color textColor = Color.white;

	public Color shadowColor = new Color(0, 0, 0, 0.5f);
	public float shadowDistanceX = 1f;
	/// <summary>
	/// Offsets of 1 and -1 put the shadow one unit right and one unit down.
	/// </summary>
	public float shadowDistanceY = -1f;

	public Color outlineColor = new Color(0, 0, 0, 0.5f);
	public float outlineDistanceX = 1f;
	public float outlineDistanceY = -1f;
}
