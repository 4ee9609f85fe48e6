// Stand-in for the engine's player loop, the host's part: it runs the scripts' messages, Invoke
// timers and coroutines frame by frame on a simulated clock, and feeds input. Only the start and
// the tests call Host directly.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public const float FrameTime = 0.02f;

		internal class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public double due;
			public float rate;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal static double now;
		internal static int frame;
		static KeyCode? pendingKey;
		static Vector3? pendingTap;

		/// <summary>Exceptions thrown by scripts, logged as the engine logs them.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();

		/// <summary>Ends the running scene: every object goes, the clock restarts at 0, input is
		/// cleared and PlayerPrefs are read again from Application.persistentDataPath.</summary>
		public static void Reset()
		{
			foreach (var g in objects.ToList()) DestroyNow(g);
			objects.Clear();
			invokes.Clear();
			coroutines.Clear();
			destroys.Clear();
			Errors.Clear();
			now = 0;
			frame = 0;
			pendingKey = null;
			pendingTap = null;
			Input.Clear();
			PlayerPrefs.Reload();
			Random.InitState(0);
		}

		/// <summary>Marks a tree as a prefab, outside the scene: call it before adding components,
		/// so none of them wakes. Instantiate gives an active copy in the scene.</summary>
		public static void MakePrefab(GameObject g) { g.prefab = true; }

		public static void KeyDown(KeyCode k) { pendingKey = k; }

		public static void Tap(float x, float y) { pendingTap = new Vector3(x, y, 0); }

		public static void ApplicationPause(bool paused)
		{
			foreach (var c in Live().Where(c => c.gameObject.activeInHierarchy)) Send(c, "OnApplicationPause", paused);
		}

		public static void Run(float seconds)
		{
			int n = (int)Math.Round(seconds / FrameTime);
			for (int i = 0; i < n; i++) Frame();
		}

		public static void Frame()
		{
			frame++;
			// The clock moves by exactly FrameTime each frame, so frame 50 reads 1.0 seconds,
			// unlike Unity's clock, which follows real elapsed time.
			now = frame * (double)FrameTime;
			Input.SetFrame(pendingKey, pendingTap);
			pendingKey = null;
			pendingTap = null;

			foreach (var c in Live().Where(c => c.enabledState && !c.started && c.gameObject.activeInHierarchy).ToList()) {
				if (c.destroyed || c.started) continue;
				c.started = true;
				Send(c, "Start");
			}
			// FixedUpdate runs once per frame in this stub, unlike Unity, which runs it as many
			// times, zero or more, as fixed steps fit into the elapsed time.
			Each("FixedUpdate");
			Each("Update");
			foreach (var i in invokes.OrderBy(i => i.due).ToList()) {
				while (invokes.Contains(i) && i.due <= now + 1e-6) {
					if (i.owner.destroyed) { invokes.Remove(i); break; }
					if (i.rate > 0) i.due += i.rate; else invokes.Remove(i);
					Send(i.owner, i.method);
				}
			}
			foreach (var c in coroutines.ToList()) {
				if (!coroutines.Contains(c)) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { coroutines.Remove(c); continue; }
				if (frame >= c.resumeFrame && now >= c.resumeAt - 1e-6) Step(c);
			}
			Each("LateUpdate");
			foreach (var d in destroys.Where(d => d.Value <= now + 1e-6).ToList()) {
				destroys.Remove(d);
				DestroyNow(d.Key);
			}
			Input.Clear();
		}

		static IEnumerable<MonoBehaviour> Live()
		{
			return objects.ToList().SelectMany(g => g.components.ToList()).OfType<MonoBehaviour>().Where(c => !c.destroyed);
		}

		static void Each(string message)
		{
			foreach (var c in Live().Where(c => c.started).ToList()) {
				if (!c.destroyed && c.enabledState && c.gameObject.activeInHierarchy) Send(c, message);
			}
		}

		internal static void Step(Coroutine c)
		{
			bool more;
			try {
				more = c.routine.MoveNext();
			}
			catch (Exception e) {
				Log(e);
				more = false;
			}
			if (!more) {
				c.done = true;
				coroutines.Remove(c);
				return;
			}
			c.resumeFrame = frame + 1;
			c.resumeAt = c.routine.Current is WaitForSeconds w ? now + w.seconds : 0;
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
		{
			invokes.Add(new Invocation { owner = owner, method = method, due = now + time, rate = rate });
		}

		static MethodInfo Find(Type type, string name, int args)
		{
			if (methods.TryGetValue((type, name), out var m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
			}
			return methods[(type, name)] = m;
		}

		internal static void Send(Component c, string message, params object[] args)
		{
			if (!(c is MonoBehaviour)) return;
			var m = Find(c.GetType(), message, args.Length);
			if (m == null) return;
			try {
				m.Invoke(c, args);
			}
			catch (TargetInvocationException e) {
				Log(e.InnerException);
			}
		}

		static void Log(Exception e)
		{
			Errors.Add(e);
			Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		internal static IEnumerable<GameObject> Tree(GameObject g)
		{
			yield return g;
			foreach (var t in g.transform.children.ToList()) {
				foreach (var c in Tree(t.gameObject)) yield return c;
			}
		}

		/// <summary>Runs a change to a tree (activation, parent) and then wakes, enables or disables
		/// the components whose object changed its active-in-hierarchy state.</summary>
		internal static void ChangeTree(GameObject root, Action change)
		{
			var before = Tree(root).Select(g => (g, g.activeInHierarchy)).ToList();
			change();
			foreach (var (g, was) in before) {
				bool isActive = g.activeInHierarchy;
				if (was == isActive) continue;
				foreach (var c in g.components.ToList()) {
					if (c.destroyed || g.activeInHierarchy != isActive) continue;
					if (isActive) {
						Activate(c);
					}
					else {
						SetEnabledState(c, false);
						coroutines.RemoveAll(r => r.owner == c);
					}
				}
			}
		}

		internal static void Activate(Component c)
		{
			if (!c.awoken) {
				c.awoken = true;
				Send(c, "Awake");
			}
			if (!c.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled)) SetEnabledState(c, true);
		}

		internal static void SetEnabledState(Component c, bool on)
		{
			if (c.enabledState == on) return;
			c.enabledState = on;
			Send(c, on ? "OnEnable" : "OnDisable");
		}

		internal static void ScheduleDestroy(Object o, float delay)
		{
			destroys.Add(new KeyValuePair<Object, double>(o, now + delay));
		}

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject g) {
				foreach (var child in g.transform.children.ToList()) DestroyNow(child.gameObject);
				foreach (var c in g.components.ToList()) DestroyNow(c);
				g.transform.destroyed = true;
				g.transform._parent?.children.Remove(g.transform);
				objects.Remove(g);
			}
			else if (o is Component c) {
				// Destroying a Transform on its own is ignored silently here; Unity refuses it
				// too, but logs an error.
				if (c is Transform && !c.gameObject.destroyed) return;
				SetEnabledState(c, false);
				if (c.awoken) Send(c, "OnDestroy");
				c.gameObject.components.Remove(c);
				invokes.RemoveAll(i => i.owner == c);
				coroutines.RemoveAll(r => r.owner == c);
			}
			o.destroyed = true;
		}

		/// <summary>Instantiate: copies the whole tree of the original, each reference inside the
		/// tree pointing at the copy's own part, and puts the copy in the scene, active.</summary>
		internal static Object Clone(Object original)
		{
			var srcRoot = original is Component oc ? oc.gameObject : (GameObject)original;
			var map = new Dictionary<Object, Object>();
			var copy = CopyTree(srcRoot, map);
			foreach (var c in map.Values.OfType<Component>().Where(c => !(c is Transform))) RemapFields(c, map, 0);
			// The clone is made active whatever the original's state, unlike Unity, where an
			// inactive original gives an inactive clone.
			copy.active = false;
			copy.SetActive(true);
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
		{
			var g = new GameObject(src.name) { active = src.active };
			map[src] = g;
			map[src.transform] = g.transform;
			g.transform.CopyFrom(src.transform);
			foreach (var c in src.components.Where(c => !(c is Transform))) {
				var c2 = (Component)c.ShallowCopy();
				c2.gameObject = g;
				c2.awoken = c2.started = c2.enabledState = false;
				g.components.Add(c2);
				map[c] = c2;
			}
			foreach (var child in src.transform.children) CopyTree(child.gameObject, map).transform.SetParent(g.transform);
			return g;
		}

		static object Remap(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
			// Each UnityEvent field of the clone starts empty in this stub, whereas Unity's
			// Instantiate keeps the event's persistent listeners.
			if (value is Events.UnityEventBase) return Activator.CreateInstance(value.GetType());
			if (value is IList list && value.GetType().IsGenericType) {
				var l = (IList)Activator.CreateInstance(value.GetType());
				foreach (var x in list) l.Add(Remap(x, map, depth));
				return l;
			}
			if (value is Array a) {
				var arr = (Array)a.Clone();
				for (int i = 0; i < arr.Length; i++) arr.SetValue(Remap(arr.GetValue(i), map, depth), i);
				return arr;
			}
			Type type = value?.GetType();
			// Serializable objects nested deeper than this limit are shared between the original
			// and the clone rather than copied; Unity copies them down to its serialization depth
			// limit of ten.
			if (type == null || !type.IsClass || !type.IsDefined(typeof(SerializableAttribute), false) || type.Assembly == typeof(object).Assembly
				|| typeof(Delegate).IsAssignableFrom(type) || depth > 5) return value;
			var copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
			RemapFields(copy, map, depth + 1);
			return copy;
		}

		/// <summary>Points the fields of a copy at the copies of what they referenced.</summary>
		static void RemapFields(object copy, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = copy.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType) {
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!f.FieldType.IsValueType) f.SetValue(copy, Remap(f.GetValue(copy), map, depth));
				}
			}
		}
	}
}
