// Stand-in for the SimpleJSON library: JSON.Parse and a read-only JSONNode over System.Text.Json.
using System.Text.Json.Nodes;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string text)
		{
			return new JSONNode(JsonNode.Parse(text));
		}
	}

	/// <summary>A missing key or index gives a node whose string is null and whose Value is empty.</summary>
	public class JSONNode
	{
		private readonly JsonNode node;

		public JSONNode(JsonNode node)
		{
			this.node = node;
		}

		public JSONNode this[string key]
		{
			get { return new JSONNode(node is JsonObject ? node[key] : null); }
		}

		public JSONNode this[int index]
		{
			get { JsonArray a = node as JsonArray; return new JSONNode(a != null && index >= 0 && index < a.Count ? a[index] : null); }
		}

		public int Count
		{
			get { return node is JsonArray ? ((JsonArray)node).Count : node is JsonObject ? ((JsonObject)node).Count : 0; }
		}

		public string Value
		{
			get { return node == null ? "" : node is JsonValue ? node.ToString() : node.ToJsonString(); }
		}

		public int AsInt
		{
			get { int i; return int.TryParse(Value, out i) ? i : 0; }
		}

		public static implicit operator string(JSONNode d)
		{
			return d == null || d.node == null ? null : d.Value;
		}

		public override string ToString()
		{
			return node == null ? "" : node.ToJsonString();
		}
	}
}
