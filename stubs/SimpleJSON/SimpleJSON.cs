// Stand-in for SimpleJSON (JSON.Parse and JSONNode): the members the game calls, on top of
// System.Text.Json.Nodes.
using System.Text.Json.Nodes;

namespace SimpleJSON
{
	public static class JSON
	{
		/// <summary>Null when the text is not JSON.</summary>
		public static JSONNode Parse(string text)
		{
			try
			{
				return new JSONNode(JsonNode.Parse(text));
			}
			catch
			{
				return null;
			}
		}
	}

	/// <summary>A missing key wraps null: its Value and ToString() are "".</summary>
	public class JSONNode
	{
		readonly JsonNode node;

		internal JSONNode(JsonNode node)
		{
			this.node = node;
		}

		public JSONNode this[string key]
		{
			get { return new JSONNode(node is JsonObject o ? o[key] : null); }
		}

		public string Value
		{
			get { return node is JsonValue v ? (v.TryGetValue(out string s) ? s : v.ToJsonString()) : ""; }
		}

		public int AsInt
		{
			get { return node is JsonValue v && v.TryGetValue(out double d) ? (int)d : 0; }
		}

		public override string ToString()
		{
			return node == null ? "" : node.ToJsonString();
		}
	}
}
