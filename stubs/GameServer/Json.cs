// Game server stand-in: JSON helpers over System.Text.Json (data objects to nodes by their field names, lenient number reading).
using System.Collections.Generic;
using System.Globalization;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static class Json
	{
		/// <summary>Fields serialized under their own names, as the game's JsonHelper names them; text other than ASCII written as is.</summary>
		public static readonly JsonSerializerOptions Options = new JsonSerializerOptions
		{
			IncludeFields = true,
			Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
		};

		public static JsonNode From(object value)
		{
			return value == null ? null : JsonSerializer.SerializeToNode(value, value.GetType(), Options);
		}

		public static JsonArray Array<T>(IEnumerable<T> values)
		{
			var array = new JsonArray();
			foreach (T value in values)
			{
				array.Add(From(value));
			}
			return array;
		}

		public static long ToLong(JsonNode node, long fallback = 0)
		{
			if (node is JsonValue value)
			{
				long l;
				double d;
				bool b;
				string s;
				if (value.TryGetValue(out l)) return l;
				if (value.TryGetValue(out d)) return (long)d;
				if (value.TryGetValue(out b)) return b ? 1 : 0;
				if (value.TryGetValue(out s) && long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out l)) return l;
			}
			return fallback;
		}

		public static string ToStr(JsonNode node)
		{
			if (node is JsonValue value && value.TryGetValue(out string s))
			{
				return s;
			}
			return node?.ToJsonString();
		}

		/// <summary>obj[key] as a whole number, when present.</summary>
		public static bool TryLong(JsonObject obj, string key, out long result)
		{
			result = 0;
			JsonNode node;
			if (obj == null || !obj.TryGetPropertyValue(key, out node) || !(node is JsonValue))
			{
				return false;
			}
			result = ToLong(node, long.MinValue);
			return result != long.MinValue;
		}

		public static bool TryInt(JsonObject obj, string key, out int result)
		{
			long l;
			bool ok = TryLong(obj, key, out l);
			result = (int)l;
			return ok;
		}
	}
}
