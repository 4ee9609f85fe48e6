// Stand-in for the Unity engine's object model: objects, game objects, components, transforms and
// the MonoBehaviour services (Invoke, coroutines). The frame loop that drives them is Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string _name;

		public virtual string name { get { return _name; } set { _name = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object o) { return o is Object ob ? this == ob : o == null && IsNull(this); }

		public override int GetHashCode() { return base.GetHashCode(); }

		internal Object ShallowCopy() { return (Object)MemberwiseClone(); }

		public static void Destroy(Object o, float t = 0f) { if (!IsNull(o)) Host.ScheduleDestroy(o, t); }

		public static void DestroyImmediate(Object o) { if (!IsNull(o)) Host.DestroyNow(o); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Host.Clone(original); }

		public static T FindObjectOfType<T>() { return FindObjectsOfType<T>().FirstOrDefault(); }

		public static T[] FindObjectsOfType<T>()
		{
			return Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
		}

		/// <summary>
		/// Does nothing in this stub; in Unity it keeps the object alive across scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object o) { }

		/// <summary>
		/// Gives the bare name; Unity appends the type in parentheses.
		/// </summary>
		public override string ToString() { return name; }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool prefab;

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			// Every game object gets a RectTransform as its first component here; in Unity only UI
			// objects have one and others get a plain Transform.
			var t = new RectTransform();
			t.gameObject = this;
			components.Add(t);
			Host.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent) {
					if (!t.gameObject.active || t.gameObject.prefab) return false;
				}
				return !destroyed;
			}
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			Host.ChangeTree(this, () => active = value);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				foreach (Type req in new[] { r.m_Type0, r.m_Type1, r.m_Type2 }) {
					if (req != null && GetComponent(req) == null) AddComponent(req);
				}
			}
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (activeInHierarchy) Host.Activate(c);
			return c;
		}

		public T GetComponent<T>() { return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault(); }

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }

		public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }

		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>()
		{
			return Host.Tree(this).Where(g => g.activeInHierarchy || g == this).SelectMany(g => g.GetComponents<T>()).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		internal bool awoken, enabledState, started;

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }

		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }

		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }

		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Vector3 position
		{
			// Adds the parent's position only; Unity also applies the parents' rotation and scale,
			// so world positions differ under a scaled or rotated parent.
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}

		public Transform parent { get { return _parent; } set { SetParent(value); } }

		/// <summary>
		/// worldPositionStays is ignored: the local position is kept, so the world position moves
		/// with the new parent, whereas Unity by default adjusts local values to keep it.
		/// </summary>
		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			Host.ChangeTree(gameObject, () => {
				if (_parent != null) _parent.children.Remove(this);
				_parent = p;
				if (p != null) p.children.Add(this);
			});
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int i) { return children[i]; }

		public Transform Find(string n) { return children.FirstOrDefault(c => c.name == n); }

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		internal virtual void CopyFrom(Transform t)
		{
			localPosition = t.localPosition;
			localScale = t.localScale;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
		public Vector2 offsetMin;
		public Vector2 offsetMax;
		public Vector2 sizeDelta;

		internal override void CopyFrom(Transform t)
		{
			base.CopyFrom(t);
			var r = (RectTransform)t;
			anchoredPosition = r.anchoredPosition;
			offsetMin = r.offsetMin;
			offsetMax = r.offsetMax;
			sizeDelta = r.sizeDelta;
		}
	}

	public class Behaviour : Component
	{
		bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (awoken && gameObject.activeInHierarchy) Host.SetEnabledState(this, value);
			}
		}
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal double resumeAt;
		internal int resumeFrame;
		internal bool done;
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time) { Host.AddInvoke(this, methodName, time, -1f); }

		public void InvokeRepeating(string methodName, float time, float repeatRate) { Host.AddInvoke(this, methodName, time, repeatRate); }

		public void CancelInvoke() { Host.invokes.RemoveAll(i => i.owner == this); }

		public void CancelInvoke(string methodName) { Host.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }

		public bool IsInvoking(string methodName) { return Host.invokes.Any(i => i.owner == this && i.method == methodName); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { routine = routine, owner = this };
			Host.coroutines.Add(c);
			Host.Step(c);
			return c;
		}

		public void StopCoroutine(IEnumerator routine) { Host.coroutines.RemoveAll(c => c.routine == routine); }

		public void StopCoroutine(Coroutine routine) { Host.coroutines.Remove(routine); }

		public void StopAllCoroutines() { Host.coroutines.RemoveAll(c => c.owner == this); }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)Activator.CreateInstance(typeof(T), true); }
	}
}
