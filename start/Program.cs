using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: builds the scene, then runs the typed commands, one a line, until the input ends.
/// </summary>
public static class Program
{
	const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

	public static void Main()
	{
		Run(Console.In, Console.Out);
	}

	/// <summary>
	/// Makes the PlayerPrefs folder; unless SOCIAL_GRAPH_FILE names a graph, writes a small one
	/// (the player and six friends with scores) into that folder and points the variable at it.
	/// </summary>
	public static void Setup()
	{
		string dir = Application.persistentDataPath;
		Directory.CreateDirectory(dir);
		if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("SOCIAL_GRAPH_FILE"))) {
			return;
		}
		string graph = Path.Combine(dir, "social-graph.json");
		if (!File.Exists(graph)) {
			string face = Path.Combine(dir, "face.png");
			File.WriteAllBytes(face, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg=="));
			string[] names = { "Alice", "Bruno", "Chloe", "Dmitri", "Emma", "Farid" };
			string users = string.Join(",", names.Select((n, i) => "{\"id\":\"" + (i + 2) + "\",\"name\":\"" + n + "\",\"score\":" + (600 - i * 80)
				+ ",\"picture\":" + System.Text.Json.JsonSerializer.Serialize(face) + "}"));
			File.WriteAllText(graph, "{\"me\":{\"id\":\"1\",\"name\":\"You\"},\"users\":[" + users + "],\"friends\":[\"2\",\"3\",\"4\",\"5\",\"6\",\"7\"]}");
		}
		Environment.SetEnvironmentVariable("SOCIAL_GRAPH_FILE", graph);
	}

	public static void Run(TextReader input, TextWriter output)
	{
		Setup();
		GameScene.Build();
		Host.Run(1f);
		output.WriteLine("ready, screen " + HudManager.Instance.current);
		string line;
		while ((line = input.ReadLine()) != null) {
			// Words, or "quoted text" holding spaces.
			string[] a = Regex.Matches(line, "\"([^\"]*)\"|\\S+").Select(x => x.Groups[1].Success ? x.Groups[1].Value : x.Value).ToArray();
			if (a.Length == 0 || a[0].StartsWith("#")) {
				continue;
			}
			try {
				output.WriteLine(Do(a));
			}
			catch (Exception e) {
				while (e is TargetInvocationException && e.InnerException != null) {
					e = e.InnerException;
				}
				output.WriteLine("error: " + e.Message);
			}
			output.Flush();
		}
	}

	static string Do(string[] a)
	{
		switch (a[0]) {
		case "click":
			return Click(a[1], a.Skip(2).ToArray());
		case "key":
			Host.KeyDown((KeyCode)Enum.Parse(typeof(KeyCode), a[1], true));
			Host.Frame();
			return "key " + a[1];
		case "leave":
		case "return":
			Host.ApplicationPause(a[0] == "leave");
			Host.Frame();
			return a[0] == "leave" ? "app left" : "app back";
		case "tap":
			Host.Tap(Num(a[1]), Num(a[2]));
			Host.Run(0.1f);
			return "tap " + a[1] + " " + a[2];
		case "wait":
			Host.Run(Num(a[1]));
			return "time " + Show(Math.Round(Time.time, 2));
		case "get":
			return a[1] + " = " + Show(Member(a[1], null));
		case "set":
			Member(a[1], a[2]);
			return a[1] + " = " + Show(Member(a[1], null));
		case "screen":
			return ScreenText();
		default:
			return "unknown command: " + a[0] + " (click, key, leave, return, tap, set, get, wait, screen)";
		}
	}

	static float Num(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// The type of that name in the game or the stand-ins, and its component in the scene (the
	/// last one shown on screen when there are several, as for message popups), or null.
	/// </summary>
	static object Target(string typeName, out Type type)
	{
		type = new[] { typeof(HudManager).Assembly, typeof(GameObject).Assembly }.SelectMany(x => x.GetTypes()).FirstOrDefault(t => t.Name == typeName);
		if (type == null) {
			throw new Exception("no type " + typeName);
		}
		Type ty = type;
		List<Component> found = UnityEngine.Object.FindObjectsOfType<Component>().Where(c => c.GetType() == ty).ToList();
		return found.LastOrDefault(c => c.GetComponent<Canvas>() != null && c.GetComponent<Canvas>().enabled) ?? found.LastOrDefault();
	}

	/// <summary>
	/// The given arguments fill the method's other parameters in order (of overloads, one with an
	/// array parameter where that argument holds commas); each delegate parameter gets a callback
	/// printing its arguments. The press is also a tap on the screen, seen in the same frame.
	/// </summary>
	static string Click(string what, string[] given)
	{
		int dot = what.LastIndexOf('.');
		Type type;
		object target = Target(what.Substring(0, dot), out type);
		string name = what.Substring(dot + 1);
		int n = given.Length;
		MethodInfo m = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static).Where(x => x.Name == name
			&& Typed(x).Length >= n && Typed(x).Count(p => !p.IsOptional) <= n)
			.OrderBy(x => Typed(x).Take(n).Where((p, i) => p.ParameterType.IsArray != given[i].Contains(',')).Count()).FirstOrDefault();
		if (m == null) {
			throw new Exception(type.Name + " has no public method " + name + " taking " + n + " argument(s)");
		}
		if (!m.IsStatic && target == null) {
			throw new Exception("no " + type.Name + " in the scene");
		}
		int k = 0;
		object[] args = m.GetParameters().Select(p => typeof(Delegate).IsAssignableFrom(p.ParameterType) ? Callback(what + " " + p.Name, p.ParameterType)
			: k < n ? To(given[k++], p.ParameterType) : p.DefaultValue).ToArray();
		Host.Tap(Screen.width / 2f, Screen.height / 2f);
		object r = m.Invoke(m.IsStatic ? null : target, args);
		Host.Frame();
		return what + (m.ReturnType == typeof(void) ? ": ok" : ": " + Show(r));
	}

	static ParameterInfo[] Typed(MethodInfo m)
	{
		return m.GetParameters().Where(p => !typeof(Delegate).IsAssignableFrom(p.ParameterType)).ToArray();
	}

	/// <summary>
	/// A delegate of that type printing one line: the name, then its arguments.
	/// </summary>
	static Delegate Callback(string name, Type t)
	{
		ParameterExpression[] ps = t.GetMethod("Invoke").GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
		Expression print = Expression.Call(typeof(Program).GetMethod("Print", Members), Expression.Constant(name),
			Expression.NewArrayInit(typeof(object), ps.Select(p => Expression.Convert(p, typeof(object)))));
		return Expression.Lambda(t, print, ps).Compile();
	}

	static void Print(string name, object[] args)
	{
		Console.WriteLine(name + ": " + string.Join(", ", args.Select(Show)));
	}

	/// <summary>
	/// Reads Type.member.member…, or sets the last member to value when one is given.
	/// </summary>
	static object Member(string path, string value)
	{
		string[] parts = path.Split('.');
		Type type;
		object obj = Target(parts[0], out type);
		for (int i = 1; i < parts.Length; i++) {
			Type t = obj == null ? type : obj.GetType();
			FieldInfo f = t.GetField(parts[i], Members);
			PropertyInfo p = f == null ? t.GetProperty(parts[i], Members) : null;
			if (f == null && p == null) {
				throw new Exception(t.Name + " has no member " + parts[i]);
			}
			if (value != null && i == parts.Length - 1) {
				if (f != null) {
					f.SetValue(obj, To(value, f.FieldType));
				}
				else {
					p.SetValue(obj, To(value, p.PropertyType));
				}
				return null;
			}
			obj = f != null ? f.GetValue(obj) : p.GetValue(obj);
		}
		return obj;
	}

	static object To(string s, Type t)
	{
		if (t == typeof(string)) return s;
		if (t == typeof(string[])) return s.Split(',');
		if (t == typeof(Dictionary<string, string>)) return s.Split(',').Select(x => x.Split('=', 2)).ToDictionary(x => x[0], x => x[1]);
		if (t.IsEnum) return Enum.Parse(t, s, true);
		return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
	}

	static string Show(object v)
	{
		if (v is string) return (string)v;
		if (v is IEnumerable) return "[" + string.Join(", ", ((IEnumerable)v).Cast<object>().Select(Show)) + "]";
		if (v is IFormattable) return ((IFormattable)v).ToString(null, CultureInfo.InvariantCulture);
		return v == null ? "null" : v.ToString();
	}

	/// <summary>
	/// The current screen, then each non-empty label seen on an enabled canvas, named by its path
	/// (a popup's canvas with its sorting order).
	/// </summary>
	static string ScreenText()
	{
		List<string> lines = new List<string> { "screen " + HudManager.Instance.current };
		foreach (Canvas c in UnityEngine.Object.FindObjectsOfType<Canvas>().Where(c => c.enabled)) {
			Labels(c.transform, c.name + (c.sortingOrder != 0 ? "[" + c.sortingOrder + "]" : ""), lines);
		}
		return string.Join(Environment.NewLine, lines);
	}

	static void Labels(Transform t, string path, List<string> lines)
	{
		Text text = t.GetComponent<Text>();
		if (text != null && !string.IsNullOrEmpty(text.text)) {
			lines.Add("  " + path + ": " + text.text);
		}
		foreach (Transform child in t) {
			// Rows parked off-screen, as the friends screen parks its spare ones, are not seen.
			if (child.gameObject.activeSelf && Mathf.Abs(child.localPosition.y) <= Screen.height) {
				Labels(child, path + "." + child.name, lines);
			}
		}
	}
}
