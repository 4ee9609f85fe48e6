// Stand-in for the Facebook Unity SDK: a small in-memory social graph loaded at FB.Init from the JSON file named by SOCIAL_GRAPH_FILE; with no file every call answers an error, as offline.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;

namespace Facebook
{
	public delegate void FacebookDelegate(FBResult result);
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isGameShown);

	public enum HttpMethod { GET, POST, DELETE }
	public enum OGActionType { Send, AskFor, Turn }

	public class FBResult
	{
		public FBResult(string text, string error) { Text = text; Error = error; }
		public string Text { get; private set; }
		public string Error { get; private set; }
	}

	public static class FB
	{
		const string Offline = "Network unavailable";
		static JsonObject file;
		static Dictionary<string, JsonNode> nodes = new Dictionary<string, JsonNode>();
		static List<string> granted = new List<string>();
		static int lastId;

		public static bool IsLoggedIn { get; private set; }
		public static string UserId { get { return IsLoggedIn ? MyId : ""; } }

		static string MyId { get { return Str(file["me"]["id"]); } }

		/// <summary>
		/// onHideUnity and authResponse are ignored, and onInitComplete runs before Init returns,
		/// whereas the real SDK calls it later, once it has loaded.
		/// </summary>
		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			string path = Environment.GetEnvironmentVariable("SOCIAL_GRAPH_FILE");
			file = !string.IsNullOrEmpty(path) && File.Exists(path) ? JsonNode.Parse(File.ReadAllText(path)).AsObject() : null;
			nodes.Clear();
			granted.Clear();
			IsLoggedIn = false;
			lastId = 10000;
			if (file != null)
			{
				nodes[MyId] = file["me"].DeepClone();
				foreach (JsonNode u in Items("users"))
					nodes[Str(u["id"])] = u.DeepClone();
				nodes[MyId + "/friends"] = new JsonObject { ["data"] = new JsonArray(Items("friends")
					.Select(f => (JsonNode)new JsonObject { ["id"] = Str(f), ["name"] = Str(nodes[Str(f)]["name"]) }).ToArray()) };
				if (file["nodes"] != null)
					foreach (KeyValuePair<string, JsonNode> kv in file["nodes"].AsObject())
						nodes[Resolve(kv.Key)] = kv.Value.DeepClone();
				if (file["session"] != null)
					SignIn(Items("session").Select(Str));
			}
			Debug.Log("FB.Init " + (file == null ? "offline" : "graph " + path));
			if (onInitComplete != null) onInitComplete();
		}

		/// <summary>
		/// No login dialog opens: every requested scope missing from the file's "declined" list is
		/// granted at once, and the answer comes before Login returns.
		/// </summary>
		public static void Login(string scope = "", FacebookDelegate callback = null)
		{
			Debug.Log("FB.Login " + scope);
			if (file == null) { Answer(callback, null, Offline); return; }
			SignIn(scope.Split(','));
			Answer(callback, new JsonObject { ["user_id"] = MyId, ["granted"] = Array(granted) }.ToJsonString());
		}

		public static void Logout()
		{
			Debug.Log("FB.Logout");
			IsLoggedIn = false;
			granted.Clear();
		}

		/// <summary>formData: a Dictionary&lt;string, string&gt; or a WWWForm (binary fields are stored as their byte count).</summary>
		public static void API(string query, HttpMethod method, FacebookDelegate callback = null, object formData = null)
		{
			Debug.Log("FB.API " + method + " " + query);
			if (!Ready(callback)) return;
			// Anything after "?" is dropped, so query parameters such as fields or limit change
			// nothing here, unlike the Graph API; the callback also runs before API returns
			// instead of after a network round trip.
			string path = Resolve(query.Split('?')[0]);
			JsonNode answer = method == HttpMethod.GET ? Get(path) : method == HttpMethod.POST ? Post(path, Fields(formData)) : Delete(path);
			Answer(callback, answer == null ? null : answer.ToJsonString(), answer == null ? "Unknown path " + path : null);
		}

		/// <summary>
		/// filters, excludeIds and maxRecipients are ignored and no request dialog opens: with no
		/// to list, the request goes straight to every friend in the file.
		/// </summary>
		public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null,
			int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
		{
			Request(message, null, null, to, data, title, callback);
		}

		public static void AppRequest(string message, OGActionType actionType, string objectId, List<object> filters = null, string[] excludeIds = null,
			int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
		{
			Request(message, actionType.ToString(), objectId, null, data, title, callback);
		}

		/// <summary>
		/// Posts straight to the feed without the share dialog the real SDK opens, and properties
		/// is ignored.
		/// </summary>
		public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "",
			string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "",
			Dictionary<string, string[]> properties = null, FacebookDelegate callback = null)
		{
			Debug.Log("FB.Feed " + toId + " " + linkName);
			if (!Ready(callback)) return;
			Dictionary<string, JsonNode> post = new Dictionary<string, JsonNode> {
				{ "link", link }, { "name", linkName }, { "caption", linkCaption }, { "description", linkDescription }, { "picture", picture },
				{ "source", mediaSource }, { "action_name", actionName }, { "action_link", actionLink }, { "ref", reference } };
			Answer(callback, Post(Resolve(string.IsNullOrEmpty(toId) ? "me" : toId) + "/feed", post).ToJsonString());
		}

		/// <summary>Answers the file's "deeplink" text, empty when it has none.</summary>
		public static void GetDeepLink(FacebookDelegate callback)
		{
			Debug.Log("FB.GetDeepLink");
			if (file == null) { Answer(callback, null, Offline); return; }
			Answer(callback, Str(file["deeplink"]) ?? "");
		}

		static void Request(string message, string actionType, string objectId, string[] to, string data, string title, FacebookDelegate callback)
		{
			Debug.Log("FB.AppRequest " + title + " " + data + " to " + (to == null ? "friends" : string.Join(",", to)));
			if (!Ready(callback)) return;
			string[] ids = to ?? Items("friends").Select(Str).ToArray();
			string id = NewId();
			JsonObject req = new JsonObject { ["id"] = id, ["from"] = MeRef(), ["to"] = Array(ids), ["message"] = message, ["title"] = title,
				["data"] = data, ["action_type"] = actionType, ["object_id"] = objectId };
			foreach (string r in ids)
				Append(Resolve(r) + "/apprequests", req);
			Answer(callback, new JsonObject { ["request"] = id, ["to"] = Array(ids) }.ToJsonString());
		}

		/// <summary>app/scores lists the user and the friends; an edge of the app or of a known node that holds nothing answers an empty list.</summary>
		static JsonNode Get(string path)
		{
			JsonNode n;
			if (path.EndsWith("/picture"))
			{
				string pic = nodes.TryGetValue(path.Substring(0, path.Length - 8), out n) ? Str(n["picture"]) : null;
				return pic == null ? null : new JsonObject { ["data"] = new JsonObject { ["url"] = pic } };
			}
			if (path == "app/scores")
				return new JsonObject { ["data"] = Scores() };
			int slash = path.LastIndexOf('/');
			string owner = slash > 0 ? path.Substring(0, slash) : null;
			bool edge = owner == "app" || (owner != null && Find(owner) is JsonObject o && o["data"] == null);
			return Find(path) ?? (edge ? new JsonObject { ["data"] = new JsonArray() } : null);
		}

		/// <summary>Posting to an existing object (node or list item) merges the fields into it; any other path gets a new item appended to its list.</summary>
		static JsonNode Post(string path, Dictionary<string, JsonNode> fields)
		{
			JsonNode n = Find(path);
			if (n is JsonObject && n["data"] == null)
			{
				foreach (KeyValuePair<string, JsonNode> f in fields) n[f.Key] = f.Value;
				return new JsonObject { ["success"] = true };
			}
			string id = NewId();
			JsonObject item = new JsonObject { ["id"] = id, ["from"] = MeRef() };
			foreach (KeyValuePair<string, JsonNode> f in fields) item[f.Key] = f.Value;
			Append(path, item);
			return new JsonObject { ["id"] = id };
		}

		/// <summary>A node by its path, else the first list item carrying that id.</summary>
		static JsonNode Find(string path)
		{
			JsonNode n;
			if (nodes.TryGetValue(path, out n)) return n;
			return Lists().SelectMany(a => a).FirstOrDefault(i => i is JsonObject && Str(i["id"]) == path);
		}

		/// <summary>Removes the node and every list item carrying its id.</summary>
		static JsonNode Delete(string path)
		{
			bool found = nodes.Remove(path);
			foreach (JsonArray list in Lists())
			{
				foreach (JsonNode item in list.Where(i => i is JsonObject && Str(i["id"]) == path).ToList())
				{
					list.Remove(item);
					found = true;
				}
			}
			return found ? new JsonObject { ["success"] = true } : null;
		}

		static JsonArray Scores()
		{
			JsonArray data = new JsonArray();
			foreach (JsonNode u in new[] { file["me"] }.Concat(Items("users").Where(x => Items("friends").Any(f => Str(f) == Str(x["id"])))))
			{
				JsonNode score = u["score"];
				JsonNode posted;
				if (Str(u["id"]) == MyId && nodes.TryGetValue(MyId + "/scores", out posted) && posted["data"].AsArray().Count > 0)
					score = posted["data"].AsArray().Last()["score"];
				if (score != null)
					data.Add(new JsonObject { ["user"] = new JsonObject { ["id"] = Str(u["id"]), ["name"] = Str(u["name"]) }, ["score"] = int.Parse(Str(score)) });
			}
			return data;
		}

		static void SignIn(IEnumerable<string> scopes)
		{
			IsLoggedIn = true;
			foreach (string s in scopes.Select(x => x.Trim()))
				if (s.Length > 0 && !granted.Contains(s) && !Items("declined").Any(d => Str(d) == s))
					granted.Add(s);
			JsonArray data = new JsonArray();
			foreach (string p in granted)
				data.Add(new JsonObject { ["permission"] = p, ["status"] = "granted" });
			nodes[MyId + "/permissions"] = new JsonObject { ["data"] = data };
		}

		static bool Ready(FacebookDelegate callback)
		{
			if (file != null && IsLoggedIn) return true;
			Answer(callback, null, file == null ? Offline : "No active session");
			return false;
		}

		static void Answer(FacebookDelegate callback, string text, string error = null)
		{
			if (error != null) Debug.Log("FB error: " + error);
			if (callback != null) callback(new FBResult(text, error));
		}

		static Dictionary<string, JsonNode> Fields(object formData)
		{
			Dictionary<string, JsonNode> fields = new Dictionary<string, JsonNode>();
			Dictionary<string, string> dict = formData as Dictionary<string, string>;
			WWWForm form = formData as WWWForm;
			if (form != null)
			{
				dict = form.fields;
				foreach (KeyValuePair<string, byte[]> b in form.binaryData) fields[b.Key] = b.Value.Length;
			}
			if (dict != null)
				foreach (KeyValuePair<string, string> f in dict) fields[f.Key] = f.Value;
			return fields;
		}

		static void Append(string listPath, JsonObject item)
		{
			JsonNode list;
			if (!nodes.TryGetValue(listPath, out list))
				nodes[listPath] = list = new JsonObject { ["data"] = new JsonArray() };
			list["data"].AsArray().Add(item.DeepClone());
		}

		static string Resolve(string path)
		{
			path = path.Trim('/');
			return path == "me" ? MyId : path.StartsWith("me/") ? MyId + path.Substring(2) : path;
		}

		static IEnumerable<JsonArray> Lists() { return nodes.Values.Select(n => (n as JsonObject)?["data"] as JsonArray).Where(a => a != null).ToList(); }
		static JsonObject MeRef() { return new JsonObject { ["id"] = MyId, ["name"] = Str(file["me"]["name"]) }; }
		static IEnumerable<JsonNode> Items(string key) { return file[key] == null ? Enumerable.Empty<JsonNode>() : file[key].AsArray(); }
		static JsonArray Array(IEnumerable<string> items) { return new JsonArray(items.Select(i => (JsonNode)i).ToArray()); }
		static string NewId() { return (++lastId).ToString(); }
		static string Str(JsonNode n) { return n == null ? null : n.ToString(); }
	}
}
