// Stand-in for the SimpleJSON reader, over System.Text.Json: a missing key or index gives an empty node.
using System.Globalization;
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			return new JSONNode(JsonSerializer.Deserialize<JsonElement>(aJSON));
		}
	}

	public class JSONNode
	{
		readonly JsonElement element;
		readonly bool exists;

		internal JSONNode() { }

		internal JSONNode(JsonElement element)
		{
			this.element = element;
			exists = true;
		}

		JsonValueKind Kind { get { return exists ? element.ValueKind : JsonValueKind.Undefined; } }

		// Missing and JSON null nodes read as a null string, like SimpleJSON's null checks.
		bool IsNull { get { return Kind == JsonValueKind.Undefined || Kind == JsonValueKind.Null; } }

		/// <summary>
		/// A missing key gives a fresh empty node, so node[key] == null is false here, whereas
		/// SimpleJSON's placeholder node compares equal to null.
		/// </summary>
		public JSONNode this[string aKey]
		{
			get
			{
				JsonElement child;
				if (Kind == JsonValueKind.Object && element.TryGetProperty(aKey, out child))
					return new JSONNode(child);
				return new JSONNode();
			}
		}

		public JSONNode this[int aIndex]
		{
			get
			{
				if (aIndex >= 0 && aIndex < Count)
				{
					if (Kind == JsonValueKind.Array)
						return new JSONNode(element[aIndex]);
					int i = 0;
					foreach (JsonProperty p in element.EnumerateObject())
						if (i++ == aIndex)
							return new JSONNode(p.Value);
				}
				return new JSONNode();
			}
		}

		public int Count
		{
			get
			{
				if (Kind == JsonValueKind.Array)
					return element.GetArrayLength();
				int n = 0;
				if (Kind == JsonValueKind.Object)
					foreach (JsonProperty p in element.EnumerateObject())
						n++;
				return n;
			}
		}

		public string Value
		{
			get
			{
				switch (Kind)
				{
					case JsonValueKind.String: return element.GetString();
					// A number reads back as its raw text, so 1.50 stays "1.50", where SimpleJSON
					// reformats the double as "1.5".
					case JsonValueKind.Number: return element.GetRawText();
					case JsonValueKind.True: return "true";
					case JsonValueKind.False: return "false";
					case JsonValueKind.Null: return "null";
					default: return "";
				}
			}
		}

		public double AsDouble
		{
			get
			{
				double v;
				return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0.0;
			}
		}

		public int AsInt { get { return (int)AsDouble; } }

		public float AsFloat { get { return (float)AsDouble; } }

		public bool AsBool
		{
			get
			{
				if (IsNull)
					return false;
				bool v;
				if (bool.TryParse(Value, out v))
					return v;
				return !string.IsNullOrEmpty(Value);
			}
		}

		public static implicit operator string(JSONNode d)
		{
			return d == null || d.IsNull ? null : d.Value;
		}

		public static implicit operator int(JSONNode d)
		{
			return d == null ? 0 : d.AsInt;
		}

		public override string ToString()
		{
			return exists ? element.GetRawText() : "";
		}
	}
}
