// Stand-in for the engine's services: the simulated clock, input, screen and camera, PlayerPrefs
// kept in a file, Resources read from src/Resources, logging, the application, WWW and the
// attributes the scripts carry.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get { return (float)Host.now; } }
		/// <summary>
		/// Each frame lasts exactly Host.FrameTime in this stub, unlike Unity, where deltaTime is
		/// the measured length of the last frame.
		/// </summary>
		public static float deltaTime { get { return Host.FrameTime; } }
		public static float fixedDeltaTime { get { return Host.FrameTime; } }
		public static int frameCount { get { return Host.frame; } }
	}

	public enum KeyCode { None, Backspace, Return, Escape, Space, A, B, C, D, P, Menu, Mouse0 }

	public static class Input
	{
		static KeyCode? key;
		static Vector3? tap;
		static Vector3 lastPosition;

		internal static void SetFrame(KeyCode? k, Vector3? t)
		{
			key = k;
			tap = t;
			if (t.HasValue) lastPosition = t.Value;
		}

		internal static void Clear() { key = null; tap = null; }

		/// <summary>
		/// Only one key per frame can read as pressed here, the last one passed to Host.KeyDown
		/// before the frame; Unity reports every key pressed that frame.
		/// </summary>
		public static bool GetKeyDown(KeyCode k) { return key == k; }

		public static bool GetMouseButtonUp(int button) { return button == 0 && tap.HasValue; }

		public static Vector3 mousePosition { get { return lastPosition; } }
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public class Camera : Behaviour
	{
		public Color backgroundColor;

		/// <summary>
		/// Any Camera found counts as main in this stub, unlike Unity, which returns the first
		/// enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }

		/// <summary>A straight view down the z axis, one world unit a hundred pixels from the
		/// screen's centre.</summary>
		public Ray ScreenPointToRay(Vector3 p)
		{
			return new Ray(new Vector3((p.x - Screen.width / 2f) / 100f, (p.y - Screen.height / 2f) / 100f, -10f), new Vector3(0, 0, 1));
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> values;

		static string file { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		internal static void Reload() { values = null; }

		static Dictionary<string, JsonElement> all
		{
			get
			{
				if (values == null) {
					values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)) : new Dictionary<string, JsonElement>();
				}
				return values;
			}
		}

		static void Set(string key, object v)
		{
			all[key] = JsonSerializer.SerializeToElement(v);
			// Every set rewrites the whole file at once in this stub, whereas Unity keeps changes
			// in memory until Save is called or the application quits.
			Save();
		}

		public static bool HasKey(string key) { return all.ContainsKey(key); }

		public static int GetInt(string key, int defaultValue = 0) { return HasKey(key) && all[key].ValueKind == JsonValueKind.Number ? (int)all[key].GetDouble() : defaultValue; }

		public static float GetFloat(string key, float defaultValue = 0f) { return HasKey(key) && all[key].ValueKind == JsonValueKind.Number ? (float)all[key].GetDouble() : defaultValue; }

		public static string GetString(string key, string defaultValue = "") { return HasKey(key) && all[key].ValueKind == JsonValueKind.String ? all[key].GetString() : defaultValue; }

		public static void SetInt(string key, int value) { Set(key, value); }

		public static void SetFloat(string key, float value) { Set(key, value); }

		public static void SetString(string key, string value) { Set(key, value); }

		public static void DeleteKey(string key) { if (all.Remove(key)) Save(); }

		public static void DeleteAll() { all.Clear(); Save(); }

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(file, JsonSerializer.Serialize(all));
		}
	}

	public static class Application
	{
		public static bool isPlaying { get { return true; } }

		public static bool isEditor { get { return false; } }

		/// <summary>The folder named by GAME_DATA_DIR, else one under the user's home.</summary>
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				return string.IsNullOrEmpty(dir) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-data") : dir;
			}
		}

		/// <summary>
		/// Only logs the address in this stub; Unity opens it in the browser or in the app that
		/// handles it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("[Application] OpenURL " + url); }

		public static void Quit() { Debug.Log("[Application] Quit"); }

		/// <summary>Writes a blank placeholder image, one pixel, under persistentDataPath.</summary>
		public static void CaptureScreenshot(string name)
		{
			Directory.CreateDirectory(persistentDataPath);
			File.WriteAllBytes(Path.Combine(persistentDataPath, name), Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg=="));
			Debug.Log("[Application] CaptureScreenshot " + name);
		}
	}

	public static class Resources
	{
		/// <summary>TextAssets come from the Resources folder beside the program (src/Resources);
		/// an AudioClip is a blank placeholder clip of one second with the asked name.</summary>
		public static Object Load(string path, Type type)
		{
			if (type == typeof(AudioClip)) return AudioClip.Create(Path.GetFileName(path), 44100, 1, 44100, false);
			foreach (string ext in new[] { ".txt", ".json", ".bytes", "" }) {
				string f = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
				if (File.Exists(f)) return new TextAsset(File.ReadAllText(f)) { name = Path.GetFileName(path) };
			}
			return null;
		}

		public static Object Load(string path) { return Load(path, typeof(TextAsset)); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object GetBuiltinResource(Type type, string path) { return type == typeof(Font) ? new Font(path) : null; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }

		public static void LogWarning(object message) { Console.WriteLine("WARNING: " + message); }

		public static void LogError(object message) { Console.WriteLine("ERROR: " + message); }
	}

	/// <summary>Reads a file path or file:// URL; any other URL fails, as when offline.</summary>
	public class WWW
	{
		public readonly string url;
		public byte[] bytes;
		public string text;
		public string error;
		public Texture2D texture;

		public WWW(string url)
		{
			this.url = url;
			string path = url != null && url.StartsWith("file://") ? url.Substring(7) : url;
			if (path != null && !path.Contains("://") && File.Exists(path)) {
				bytes = File.ReadAllBytes(path);
				text = File.ReadAllText(path);
				texture = new Texture2D(1, 1) { name = Path.GetFileName(path) };
			}
			else {
				error = "Could not resolve host: " + url;
			}
		}

		public bool isDone { get { return true; } }
	}

	public class WWWForm
	{
		public readonly Dictionary<string, string> fields = new Dictionary<string, string>();
		public readonly Dictionary<string, byte[]> binaryData = new Dictionary<string, byte[]>();

		public void AddField(string fieldName, string value) { fields[fieldName] = value; }

		public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null) { binaryData[fieldName] = contents; }
	}

	public class HideInInspector : Attribute { }

	public class SerializeField : Attribute { }

	public class ExecuteInEditMode : Attribute { }

	public class HeaderAttribute : Attribute
	{
		public readonly string header;

		public HeaderAttribute(string header) { this.header = header; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;

		public RequireComponent(Type type, Type type2 = null, Type type3 = null) { m_Type0 = type; m_Type1 = type2; m_Type2 = type3; }
	}
}
