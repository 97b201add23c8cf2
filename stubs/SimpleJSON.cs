// Stand-in for SimpleJSON: the parse, indexers and conversions the scripts call, handing the
// parsing itself on to System.Text.Json. A missing key or index reads as an empty node.
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string aJSON) { return JSONNode.Wrap(JsonDocument.Parse(aJSON).RootElement); }
	}

	public class JSONNode : IEnumerable<JSONNode>
	{
		internal JsonElement element;
		internal bool exists;

		internal static JSONNode Wrap(JsonElement e)
		{
			var node = e.ValueKind == JsonValueKind.Array ? new JSONArray() : new JSONNode();
			node.element = e; node.exists = true;
			return node;
		}

		public JSONNode this[string aKey]
		{
			get { return exists && element.ValueKind == JsonValueKind.Object && element.TryGetProperty(aKey, out var v) ? Wrap(v) : new JSONNode(); }
		}

		public JSONNode this[int aIndex]
		{
			get { return exists && element.ValueKind == JsonValueKind.Array && aIndex >= 0 && aIndex < element.GetArrayLength() ? Wrap(element[aIndex]) : new JSONNode(); }
		}

		public string Value
		{
			get
			{
				if (!exists) return "";
				switch (element.ValueKind)
				{
					case JsonValueKind.String: return element.GetString();
					case JsonValueKind.Number: return element.GetRawText();
					case JsonValueKind.True: return "true";
					case JsonValueKind.False: return "false";
					default: return "";
				}
			}
		}

		public int AsInt { get { return double.TryParse(Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var d) ? (int)d : 0; } }
		/// <summary>
		/// A string such as "0" reads false here, while SimpleJSON's AsBool gives true for any
		/// non-empty value that bool.TryParse rejects.
		/// </summary>
		public bool AsBool { get { return Value == "true" || AsInt != 0; } }
		/// <summary>
		/// Never null here; SimpleJSON returns null for a node that is not an array.
		/// </summary>
		public JSONArray AsArray { get { return this as JSONArray ?? new JSONArray(); } }

		public IEnumerator<JSONNode> GetEnumerator()
		{
			if (!exists) yield break;
			if (element.ValueKind == JsonValueKind.Array) foreach (var e in element.EnumerateArray()) yield return Wrap(e);
			else if (element.ValueKind == JsonValueKind.Object) foreach (var p in element.EnumerateObject()) yield return Wrap(p.Value);
		}
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public class JSONArray : JSONNode { }
}
