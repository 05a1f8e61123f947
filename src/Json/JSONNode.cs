/*
 * Parses JSON text into a tree of nodes and converts node text to numbers and booleans. Parse
 * walks the text once, with a shared position passed by ref. ParseValue picks the kind from the
 * first character and recurses for objects and arrays, and ParseString decodes escapes. Unquoted
 * literals are kept as JsonValue text, so numbers, true, false and null are told apart only when
 * read through AsInt, AsFloat or AsBool. Quote escapes text for writing it as a JSON string.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Json
{
	/// <summary>
	/// A JSON value: an object (JsonObject), an array (JsonArray) or a plain value (JsonValue).
	/// Missing keys and indexes read as a JSONLazyCreator, which reads as "" and 0.
	/// </summary>
	public abstract class JSONNode
	{
		/// <summary>
		/// The base indexers return a new JSONLazyCreator on every read and drop writes, so reading
		/// a missing key or index never throws.
		/// </summary>
		public virtual JSONNode this[int index]
		{
			get { return new JSONLazyCreator(this); }
			set { }
		}

		public virtual JSONNode this[string key]
		{
			get { return new JSONLazyCreator(this, key); }
			set { }
		}

		public virtual string Value
		{
			get { return string.Empty; }
		}

		public virtual int Count
		{
			get { return 0; }
		}

		public virtual void Add(string key, JSONNode item)
		{
		}

		/// <summary>
		/// In the base, Add and Serialize do nothing; Remove(index) returns null and Remove(node)
		/// returns its argument.
		/// </summary>
		public virtual JSONNode Remove(int index)
		{
			return null;
		}

		public virtual JSONNode Remove(JSONNode node)
		{
			return node;
		}

		public virtual IEnumerable<JSONNode> Childs
		{
			get { yield break; }
		}

		/// <summary>
		/// Ignores the indent and falls back to ToString.
		/// </summary>
		public virtual string ToStringIndented(string indent)
		{
			return ToString();
		}

		public virtual void Serialize(BinaryWriter writer)
		{
		}

		/// <summary>
		/// Parses Value as an invariant-culture double; failing that, "true" in any case gives 1
		/// and anything else 0. For example, "1e3" gives 1000, "True" gives 1 and "abc" gives 0.
		/// </summary>
		private double Number
		{
			get
			{
				double result;
				if (double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
				{
					return result;
				}
				bool flag;
				return bool.TryParse(Value, out flag) && flag ? 1.0 : 0.0;
			}
		}

		/// <summary>
		/// An exact integer parse comes first; "2.7" fails it, goes through Number, and the cast
		/// truncates it to 2.
		/// </summary>
		public int AsInt
		{
			get
			{
				int result;
				return int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : (int)Number;
			}
		}

		public float AsFloat
		{
			get { return (float)Number; }
		}

		/// <summary>
		/// "true" or "false" in any case wins; otherwise any nonzero number is true, so "0.5" gives
		/// true and "" gives false.
		/// </summary>
		public bool AsBool
		{
			get
			{
				bool result;
				return bool.TryParse(Value, out result) ? result : Number != 0.0;
			}
		}

		/// <summary>
		/// Null for any node that isn't a JsonArray, including a missing one.
		/// </summary>
		public virtual JsonArray AsArray
		{
			get { return this as JsonArray; }
		}

		/// <summary>
		/// A missing node (JSONLazyCreator) equals null.
		/// </summary>
		public static bool operator ==(JSONNode a, object b)
		{
			// Two missing sides (null or lazy) compare equal; a real node equals only the same
			// instance, so two nodes with equal text are unequal.
			return IsMissing(a) ? IsMissing(b) : ReferenceEquals(a, b);
		}

		public static bool operator !=(JSONNode a, object b)
		{
			return !(a == b);
		}

		private static bool IsMissing(object node)
		{
			// Uses ReferenceEquals and is, because == here would call this operator again.
			return ReferenceEquals(node, null) || node is JSONLazyCreator;
		}

		public static implicit operator JSONNode(string value)
		{
			// A null string stays null; any other string becomes a JsonValue with the same true
			// flag ParseValue gives quoted strings.
			return value == null ? null : new JsonValue(value, true);
		}

		public static implicit operator string(JSONNode node)
		{
			// Only a true null gives null; a lazy node is a real object, so it gives its Value.
			return ReferenceEquals(node, null) ? null : node.Value;
		}

		/// <summary>
		/// Throws FormatException on text that is not JSON; null or blank text gives null.
		/// </summary>
		public static JSONNode Parse(string json)
		{
			if (string.IsNullOrWhiteSpace(json))
			{
				return null;
			}
			int position = 0;
			JSONNode node = ParseValue(json, ref position);
			// Trailing whitespace is allowed; anything else after the first value, as in "1 2",
			// throws.
			SkipSpace(json, ref position);
			if (position < json.Length)
			{
				throw new FormatException("JSON: unexpected text at " + position);
			}
			return node;
		}

		private static void SkipSpace(string json, ref int position)
		{
			while (position < json.Length && char.IsWhiteSpace(json[position]))
			{
				position++;
			}
		}

		private static void Expect(string json, ref int position, char c)
		{
			// Skips whitespace, then consumes exactly c or throws.
			SkipSpace(json, ref position);
			if (position >= json.Length || json[position] != c)
			{
				throw new FormatException("JSON: expected '" + c + "' at " + position);
			}
			position++;
		}

		private static JSONNode ParseValue(string json, ref int position)
		{
			SkipSpace(json, ref position);
			if (position >= json.Length)
			{
				throw new FormatException("JSON: unexpected end");
			}
			// The first non-space character picks the kind: '{' for an object, '[' for an array,
			// '"' for a string, and anything else for a bare literal.
			char c = json[position];
			if (c == '{')
			{
				JsonObject obj = new JsonObject();
				position++;
				SkipSpace(json, ref position);
				// Only spaces may come before the closing brace of an empty object, so "{}" and "{
				// }" both give an empty JsonObject.
				if (position < json.Length && json[position] == '}')
				{
					position++;
					return obj;
				}
				// Each pass reads a key, a colon and a value. The loop condition then consumes one
				// character and continues only if that character was a comma.
				do
				{
					SkipSpace(json, ref position);
					string key = ParseString(json, ref position);
					Expect(json, ref position, ':');
					obj.Add(key, ParseValue(json, ref position));
					SkipSpace(json, ref position);
				}
				while (position < json.Length && json[position++] == ',');
				// The last consumed character must be '}', so {"a":1;} throws here.
				if (json[position - 1] != '}')
				{
					throw new FormatException("JSON: expected '}' at " + (position - 1));
				}
				return obj;
			}
			if (c == '[')
			{
				JsonArray array = new JsonArray();
				position++;
				SkipSpace(json, ref position);
				if (position < json.Length && json[position] == ']')
				{
					position++;
					return array;
				}
				// Elements are added with a null key; the comma loop and closing check work as for
				// objects.
				do
				{
					array.Add(null, ParseValue(json, ref position));
					SkipSpace(json, ref position);
				}
				while (position < json.Length && json[position++] == ',');
				if (json[position - 1] != ']')
				{
					throw new FormatException("JSON: expected ']' at " + (position - 1));
				}
				return array;
			}
			if (c == '"')
			{
				// A quoted "5" stays text but still reads 5 through AsInt.
				return new JsonValue(ParseString(json, ref position), true);
			}
			// A literal runs over letters, digits, '-', '+' and '.', so true and -1.5e+3 are each
			// one token. A JSON null becomes a JsonValue with text null, which is not == null.
			int start = position;
			while (position < json.Length && (char.IsLetterOrDigit(json[position]) || json[position] == '-' || json[position] == '+' || json[position] == '.'))
			{
				position++;
			}
			// A value that starts with no literal character, such as ':' or ']', is an error.
			if (position == start)
			{
				throw new FormatException("JSON: unexpected '" + c + "' at " + position);
			}
			return new JsonValue(json.Substring(start, position - start), false);
		}

		private static string ParseString(string json, ref int position)
		{
			// position must be on the opening quote; callers skip spaces first.
			if (position >= json.Length || json[position] != '"')
			{
				throw new FormatException("JSON: expected a string at " + position);
			}
			StringBuilder builder = new StringBuilder();
			position++;
			while (position < json.Length && json[position] != '"')
			{
				char c = json[position++];
				// A backslash takes the next character. b, f, n, r, t and u are translated, and
				// any other character, such as a quote, backslash or '/', is kept as is.
				if (c == '\\' && position < json.Length)
				{
					c = json[position++];
					switch (c)
					{
						case 'b': c = '\b'; break;
						case 'f': c = '\f'; break;
						case 'n': c = '\n'; break;
						case 'r': c = '\r'; break;
						case 't': c = '\t'; break;
						case 'u':
							c = (char)int.Parse(json.Substring(position, 4), NumberStyles.HexNumber);
							position += 4;
							break;
					}
				}
				builder.Append(c);
			}
			// Running out of text before the closing quote throws; otherwise the quote is
			// consumed.
			if (position >= json.Length)
			{
				throw new FormatException("JSON: unterminated string");
			}
			position++;
			return builder.ToString();
		}

		/// <summary>
		/// The text quoted as a JSON string.
		/// </summary>
		internal static string Quote(string text)
		{
			StringBuilder builder = new StringBuilder("\"");
			foreach (char c in text)
			{
				switch (c)
				{
					case '"': builder.Append("\\\""); break;
					case '\\': builder.Append("\\\\"); break;
					case '\n': builder.Append("\\n"); break;
					case '\r': builder.Append("\\r"); break;
					case '\t': builder.Append("\\t"); break;
					case '\b': builder.Append("\\b"); break;
					case '\f': builder.Append("\\f"); break;
					default:
						if (c < ' ')
						{
							builder.Append("\\u").Append(((int)c).ToString("x4"));
						}
						else
						{
							builder.Append(c);
						}
						break;
				}
			}
			return builder.Append('"').ToString();
		}
	}
}
