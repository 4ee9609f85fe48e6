// Stand-in for the GUI animation asset: GEAnim slides its RectTransform in from a screen width to the left and back out, and scales it 0 to 1 and back, over Time after Delay on the simulated clock; TweenPosition is the type alone.
using System;
using UnityEngine;

public class GEAnim : MonoBehaviour
{
	[Serializable]
	public class Phase
	{
		public float Time = 1f;
		public float Delay;
	}

	public Phase m_MoveIn = new Phase();
	public Phase m_MoveOut = new Phase();
	public Phase m_ScaleIn = new Phase();
	public Phase m_ScaleOut = new Phase();

	private bool restKnown;
	private Vector2 rest;
	private bool moving, scaling;
	private Vector2 moveFrom, moveTo;
	private float scaleFrom, scaleTo;
	private float moveStart, moveTime, scaleStart, scaleTime;

	private RectTransform Rect { get { return (RectTransform)transform; } }

	/// <summary>Taken from where the object stands at the first call.</summary>
	private Vector2 Rest
	{
		get
		{
			if (!restKnown) { rest = Rect.anchoredPosition; restKnown = true; }
			return rest;
		}
	}

	private Vector2 OffScreen { get { return Rest - new Vector2(Screen.width, 0f); } }

	public void MoveIn()
	{
		Rect.anchoredPosition = OffScreen;
		Move(OffScreen, Rest, m_MoveIn);
	}

	public void MoveOut()
	{
		Move(Rect.anchoredPosition, OffScreen, m_MoveOut);
	}

	public void Anim_In_Scale()
	{
		transform.localScale = Vector3.zero;
		Scale(0f, 1f, m_ScaleIn);
	}

	public void Anim_Out_Scale()
	{
		Scale(transform.localScale.x, 0f, m_ScaleOut);
	}

	/// <summary>Stops any animation and puts the object back at its rest position and full scale.</summary>
	public void Reset()
	{
		moving = scaling = false;
		Rect.anchoredPosition = Rest;
		transform.localScale = Vector3.one;
	}

	private void Move(Vector2 from, Vector2 to, Phase p)
	{
		moveFrom = from;
		moveTo = to;
		moveStart = Time.time + p.Delay;
		moveTime = p.Time;
		moving = true;
	}

	private void Scale(float from, float to, Phase p)
	{
		scaleFrom = from;
		scaleTo = to;
		scaleStart = Time.time + p.Delay;
		scaleTime = p.Time;
		scaling = true;
	}

	void Update()
	{
		if (moving)
		{
			float k = Progress(moveStart, moveTime);
			Rect.anchoredPosition = Vector2.Lerp(moveFrom, moveTo, k);
			moving = k < 1f;
		}
		if (scaling)
		{
			float k = Progress(scaleStart, scaleTime);
			transform.localScale = Vector3.one * Mathf.Lerp(scaleFrom, scaleTo, k);
			scaling = k < 1f;
		}
	}

	private static float Progress(float start, float time)
	{
		return time <= 0f ? 1f : Mathf.Clamp01((Time.time - start) / time);
	}
}

public class TweenPosition : MonoBehaviour
{
}
