// Stand-in for Boomlagoon.JSON (the Boomlagoon JSON parser/writer package): JSONObject and JSONValue.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Boomlagoon.JSON
{
	internal enum JSONValueType
	{
		String,
		Number,
		Object,
		Array,
		Boolean,
		Null
	}

	/// <summary>One JSON value. Str is set only for strings and Number only for numbers.</summary>
	public class JSONValue
	{
		internal JSONValueType Type;
		internal string Str;
		internal double Number;
		internal JSONObject Obj;
		internal List<JSONValue> Array;
		internal bool Boolean;

		public JSONValue(string str)
		{
			Type = JSONValueType.String;
			Str = str;
		}

		public JSONValue(double number)
		{
			Type = JSONValueType.Number;
			Number = number;
		}

		internal JSONValue(JSONValueType type)
		{
			Type = type;
		}

		public static implicit operator JSONValue(string str)
		{
			return new JSONValue(str);
		}

		internal void Write(Utf8JsonWriter w)
		{
			switch (Type)
			{
				case JSONValueType.String: w.WriteStringValue(Str); break;
				case JSONValueType.Number: w.WriteNumberValue(Number); break;
				case JSONValueType.Object: Obj.Write(w); break;
				case JSONValueType.Array:
					w.WriteStartArray();
					foreach (JSONValue v in Array) v.Write(w);
					w.WriteEndArray();
					break;
				case JSONValueType.Boolean: w.WriteBooleanValue(Boolean); break;
				default: w.WriteNullValue(); break;
			}
		}

		internal static JSONValue From(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.String: return new JSONValue(e.GetString());
				case JsonValueKind.Number: return new JSONValue(e.GetDouble());
				case JsonValueKind.Object: return new JSONValue(JSONValueType.Object) { Obj = JSONObject.From(e) };
				case JsonValueKind.Array:
					JSONValue a = new JSONValue(JSONValueType.Array) { Array = new List<JSONValue>() };
					foreach (JsonElement item in e.EnumerateArray()) a.Array.Add(From(item));
					return a;
				case JsonValueKind.True: return new JSONValue(JSONValueType.Boolean) { Boolean = true };
				case JsonValueKind.False: return new JSONValue(JSONValueType.Boolean) { Boolean = false };
				default: return new JSONValue(JSONValueType.Null);
			}
		}
	}

	/// <summary>A JSON object: string keys to values, written back in insertion order.</summary>
	public class JSONObject
	{
		private readonly Dictionary<string, JSONValue> values = new Dictionary<string, JSONValue>();

		/// <summary>
		/// This stub's indexer has only a setter. Boomlagoon's JSONObject also has a getter, which
		/// returns the key's value, or null when the key is missing.
		/// </summary>
		public JSONValue this[string key]
		{
			set { values[key] = value; }
		}

		/// <summary>Parses a JSON object; text that is not one gives null.</summary>
		public static JSONObject Parse(string text)
		{
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(text))
				{
					if (doc.RootElement.ValueKind != JsonValueKind.Object) return null;
					return From(doc.RootElement);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		internal static JSONObject From(JsonElement e)
		{
			JSONObject o = new JSONObject();
			foreach (JsonProperty p in e.EnumerateObject()) o.values[p.Name] = JSONValue.From(p.Value);
			return o;
		}

		public bool ContainsKey(string key)
		{
			return values.ContainsKey(key);
		}

		public void Add(string key, JSONValue value)
		{
			values[key] = value;
		}

		public void Remove(string key)
		{
			values.Remove(key);
		}

		private JSONValue GetValue(string key)
		{
			JSONValue v;
			values.TryGetValue(key, out v);
			return v;
		}

		/// <summary>The value's string; null when the value is not a string, empty when the key is missing.</summary>
		public string GetString(string key)
		{
			JSONValue v = GetValue(key);
			if (v == null) return string.Empty;
			return v.Str;
		}

		/// <summary>The value's number; 0 when the value is not a number, NaN when the key is missing.</summary>
		public double GetNumber(string key)
		{
			JSONValue v = GetValue(key);
			if (v == null) return double.NaN;
			return v.Number;
		}

		internal void Write(Utf8JsonWriter w)
		{
			w.WriteStartObject();
			foreach (KeyValuePair<string, JSONValue> pair in values)
			{
				w.WritePropertyName(pair.Key);
				pair.Value.Write(w);
			}
			w.WriteEndObject();
		}

		public override string ToString()
		{
			using (MemoryStream stream = new MemoryStream())
			{
				using (Utf8JsonWriter w = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
				{
					Write(w);
				}
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}
	}
}
