// Stand-in for the engine's UI and event types (UnityEngine.UI, UnityEngine.Events): plain data
// with their events, nothing drawn.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase { }

	public class UnityEvent : UnityEventBase
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { listeners.Add(call); }

		public void RemoveListener(UnityAction call) { listeners.Remove(call); }

		public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) { listeners.Add(call); }

		public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }

		public void Invoke(T0 arg0) { foreach (var l in listeners.ToArray()) l(arg0); }
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Graphic : Behaviour
	{
		public Color color = Color.white;

		public RectTransform rectTransform { get { return (RectTransform)transform; } }
	}

	public class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		public string text = "";
		public Font font;
		public int fontSize = 14;
		public FontStyle fontStyle;
		public TextAnchor alignment;
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
		public Sprite overrideSprite;
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }

		/// <summary>
		/// Nothing here raises onClick on its own and Invoke ignores interactable; Unity raises it
		/// from pointer and submit events on an interactable button.
		/// </summary>
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }

		public SliderEvent onValueChanged = new SliderEvent();
		public float minValue = 0f;
		public float maxValue = 1f;
		float _value;

		/// <summary>Clamped to the slider's range; onValueChanged runs when it changes.</summary>
		public float value
		{
			get { return _value; }
			set
			{
				value = Mathf.Clamp(value, minValue, maxValue);
				if (value == _value) return;
				_value = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class Shadow : Behaviour
	{
		public Color effectColor = new Color(0, 0, 0, 0.5f);
		public Vector2 effectDistance = new Vector2(1, -1);
	}

	public class Outline : Shadow { }
}
