// Stand-in for the JSONObject JSON library (outside code, not in the repository): parses JSON text into a tree and prints it back, with the members the game calls.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

public class JSONObject
{
	public enum Type
	{
		NULL,
		STRING,
		NUMBER,
		OBJECT,
		ARRAY,
		BOOL
	}

	public Type type = Type.NULL;
	public List<JSONObject> list;
	public List<string> keys;
	public string str;
	public float n;
	public bool b;

	// Whole numbers keep their exact value here, so large ids print back unchanged.
	private bool useInt;
	private long l;

	public int Count
	{
		get { return this.list == null ? -1 : this.list.Count; }
	}

	public bool IsNull
	{
		get { return this.type == Type.NULL; }
	}

	public bool IsString
	{
		get { return this.type == Type.STRING; }
	}

	public JSONObject()
	{
	}

	public JSONObject(Type t)
	{
		this.type = t;
		if (t == Type.OBJECT)
		{
			this.keys = new List<string>();
			this.list = new List<JSONObject>();
		}
		else if (t == Type.ARRAY)
		{
			this.list = new List<JSONObject>();
		}
	}

	public JSONObject(Dictionary<string, string> dic) : this(Type.OBJECT)
	{
		foreach (KeyValuePair<string, string> pair in dic)
		{
			this.AddField(pair.Key, pair.Value);
		}
	}

	public JSONObject(string str) : this(str, -2, false, false)
	{
	}

	// maxDepth: levels below it are dropped, or kept as their raw text when storeExcessLevels (-2: no limit).
	// strict: only an object or an array is accepted at the top.
	public JSONObject(string str, int maxDepth, bool storeExcessLevels, bool strict)
	{
		if (string.IsNullOrEmpty(str))
		{
			return;
		}
		Parser parser = new Parser(str, maxDepth, storeExcessLevels);
		parser.SkipSpace();
		if (strict && (parser.pos >= str.Length || (str[parser.pos] != '{' && str[parser.pos] != '[')))
		{
			return;
		}
		try
		{
			parser.ReadValue(this, 0);
			parser.SkipSpace();
			if (parser.pos < str.Length)
			{
				throw new System.FormatException("text after the value at " + parser.pos);
			}
		}
		catch (System.Exception e)
		{
			UnityEngine.Debug.LogWarning("improper JSON formatting (" + e.Message + "): " + str);
			this.type = Type.NULL;
			this.list = null;
			this.keys = null;
			this.str = null;
		}
	}

	public static implicit operator bool(JSONObject o)
	{
		return (object)o != null;
	}

	public JSONObject this[int index]
	{
		get { return (this.list != null && index >= 0 && index < this.list.Count) ? this.list[index] : null; }
	}

	public JSONObject this[string key]
	{
		get { return this.GetField(key); }
	}

	public JSONObject GetField(string name)
	{
		if (this.type == Type.OBJECT)
		{
			int index = this.keys.IndexOf(name);
			if (index >= 0)
			{
				return this.list[index];
			}
		}
		return null;
	}

	public bool HasField(string name)
	{
		return this.type == Type.OBJECT && this.keys.Contains(name);
	}

	public void AddField(string name, JSONObject obj)
	{
		if (!obj)
		{
			return;
		}
		if (this.type != Type.OBJECT)
		{
			this.keys = new List<string>();
			if (this.type == Type.ARRAY)
			{
				for (int i = 0; i < this.list.Count; i++)
				{
					this.keys.Add(i.ToString());
				}
			}
			else
			{
				this.list = new List<JSONObject>();
			}
			this.type = Type.OBJECT;
		}
		this.keys.Add(name);
		this.list.Add(obj);
	}

	public void AddField(string name, string val)
	{
		this.AddField(name, new JSONObject(Type.STRING) { str = val });
	}

	public void AddField(string name, bool val)
	{
		this.AddField(name, new JSONObject(Type.BOOL) { b = val });
	}

	public void AddField(string name, int val)
	{
		this.AddField(name, new JSONObject(Type.NUMBER) { n = val, l = val, useInt = true });
	}

	/// <summary>
	/// A field that exists is replaced where it stands, so it keeps its place when printed.
	/// JSONObject's own SetField removes the field and adds it again, which moves it to the end.
	/// Here a null value removes the field, and a name that is not yet present is added at the end.
	/// </summary>
	public void SetField(string name, JSONObject obj)
	{
		int index = this.type == Type.OBJECT ? this.keys.IndexOf(name) : -1;
		if (index < 0)
		{
			this.AddField(name, obj);
		}
		else if (obj)
		{
			this.list[index] = obj;
		}
		else
		{
			this.keys.RemoveAt(index);
			this.list.RemoveAt(index);
		}
	}

	// The string, number and bool fields of an object, as text.
	public Dictionary<string, string> ToDictionary()
	{
		if (this.type != Type.OBJECT)
		{
			return null;
		}
		Dictionary<string, string> dic = new Dictionary<string, string>();
		for (int i = 0; i < this.list.Count; i++)
		{
			JSONObject val = this.list[i];
			if (val.type == Type.STRING)
			{
				dic[this.keys[i]] = val.str;
			}
			else if (val.type == Type.NUMBER || val.type == Type.BOOL)
			{
				// Bools give "true" or "false" here, and numbers read as whole give their exact
				// digits. JSONObject's own ToDictionary formats them with C#'s defaults, so a bool
				// there reads "True" or "False".
				dic[this.keys[i]] = val.ToString();
			}
		}
		return dic;
	}

	public override string ToString()
	{
		return this.Print(false);
	}

	public string Print(bool pretty)
	{
		StringBuilder builder = new StringBuilder();
		this.Print(builder, pretty, 0);
		return builder.ToString();
	}

	private void Print(StringBuilder builder, bool pretty, int depth)
	{
		switch (this.type)
		{
		case Type.STRING:
			JSONObject.PrintString(builder, this.str);
			break;
		case Type.NUMBER:
			builder.Append(this.useInt ? this.l.ToString(CultureInfo.InvariantCulture) : this.n.ToString(CultureInfo.InvariantCulture));
			break;
		case Type.BOOL:
			builder.Append(this.b ? "true" : "false");
			break;
		case Type.OBJECT:
		case Type.ARRAY:
			bool isObject = this.type == Type.OBJECT;
			builder.Append(isObject ? '{' : '[');
			for (int i = 0; i < this.list.Count; i++)
			{
				if (i > 0)
				{
					builder.Append(',');
				}
				if (pretty)
				{
					builder.Append('\n').Append('\t', depth + 1);
				}
				if (isObject)
				{
					JSONObject.PrintString(builder, this.keys[i]);
					builder.Append(pretty ? ": " : ":");
				}
				this.list[i].Print(builder, pretty, depth + 1);
			}
			if (pretty && this.list.Count > 0)
			{
				builder.Append('\n').Append('\t', depth);
			}
			builder.Append(isObject ? '}' : ']');
			break;
		default:
			builder.Append("null");
			break;
		}
	}

	private static void PrintString(StringBuilder builder, string text)
	{
		builder.Append('"');
		foreach (char c in text ?? string.Empty)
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
		builder.Append('"');
	}

	private class Parser
	{
		public int pos;
		private string text;
		private int maxDepth;
		private bool storeExcessLevels;

		public Parser(string text, int maxDepth, bool storeExcessLevels)
		{
			this.text = text;
			this.maxDepth = maxDepth;
			this.storeExcessLevels = storeExcessLevels;
		}

		public void SkipSpace()
		{
			while (this.pos < this.text.Length && char.IsWhiteSpace(this.text[this.pos]))
			{
				this.pos++;
			}
		}

		private void Expect(char c)
		{
			this.SkipSpace();
			if (this.text[this.pos] != c)
			{
				throw new System.FormatException("'" + c + "' expected at " + this.pos);
			}
			this.pos++;
		}

		public void ReadValue(JSONObject into, int depth)
		{
			this.SkipSpace();
			char c = this.text[this.pos];
			if ((c == '{' || c == '[') && this.maxDepth >= 0 && depth > this.maxDepth)
			{
				int start = this.pos;
				this.ReadValue(new JSONObject(), -1);
				if (this.storeExcessLevels)
				{
					into.type = Type.STRING;
					into.str = this.text.Substring(start, this.pos - start);
				}
				return;
			}
			if (c == '{')
			{
				into.type = Type.OBJECT;
				into.keys = new List<string>();
				into.list = new List<JSONObject>();
				this.pos++;
				this.SkipSpace();
				if (this.text[this.pos] == '}')
				{
					this.pos++;
					return;
				}
				do
				{
					this.SkipSpace();
					if (this.text[this.pos] != '"')
					{
						throw new System.FormatException("key expected at " + this.pos);
					}
					into.keys.Add(this.ReadString());
					this.Expect(':');
					JSONObject val = new JSONObject();
					this.ReadValue(val, depth + 1);
					into.list.Add(val);
					this.SkipSpace();
				}
				while (this.text[this.pos++] == ',');
				if (this.text[this.pos - 1] != '}')
				{
					throw new System.FormatException("'}' expected at " + (this.pos - 1));
				}
			}
			else if (c == '[')
			{
				into.type = Type.ARRAY;
				into.list = new List<JSONObject>();
				this.pos++;
				this.SkipSpace();
				if (this.text[this.pos] == ']')
				{
					this.pos++;
					return;
				}
				do
				{
					JSONObject val = new JSONObject();
					this.ReadValue(val, depth + 1);
					into.list.Add(val);
					this.SkipSpace();
				}
				while (this.text[this.pos++] == ',');
				if (this.text[this.pos - 1] != ']')
				{
					throw new System.FormatException("']' expected at " + (this.pos - 1));
				}
			}
			else if (c == '"')
			{
				into.type = Type.STRING;
				// Escapes are decoded into the string here, and PrintString encodes them again.
				// JSONObject itself keeps a string as the raw text between its quotes and prints
				// it back as it stands.
				into.str = this.ReadString();
			}
			else if (this.ReadWord("true"))
			{
				into.type = Type.BOOL;
				into.b = true;
			}
			else if (this.ReadWord("false"))
			{
				into.type = Type.BOOL;
			}
			else if (this.ReadWord("null"))
			{
				into.type = Type.NULL;
			}
			else
			{
				int start = this.pos;
				while (this.pos < this.text.Length && "+-.0123456789eE".IndexOf(this.text[this.pos]) >= 0)
				{
					this.pos++;
				}
				string number = this.text.Substring(start, this.pos - start);
				if (long.TryParse(number, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out into.l))
				{
					into.useInt = true;
					into.n = into.l;
				}
				else
				{
					into.n = (float)double.Parse(number, NumberStyles.Float, CultureInfo.InvariantCulture);
				}
				into.type = Type.NUMBER;
			}
		}

		private bool ReadWord(string word)
		{
			if (string.CompareOrdinal(this.text, this.pos, word, 0, word.Length) != 0)
			{
				return false;
			}
			this.pos += word.Length;
			return true;
		}

		private string ReadString()
		{
			StringBuilder builder = new StringBuilder();
			this.pos++;
			while (true)
			{
				char c = this.text[this.pos++];
				if (c == '"')
				{
					return builder.ToString();
				}
				if (c != '\\')
				{
					builder.Append(c);
					continue;
				}
				c = this.text[this.pos++];
				switch (c)
				{
				case 'n': builder.Append('\n'); break;
				case 'r': builder.Append('\r'); break;
				case 't': builder.Append('\t'); break;
				case 'b': builder.Append('\b'); break;
				case 'f': builder.Append('\f'); break;
				case 'u':
					builder.Append((char)int.Parse(this.text.Substring(this.pos, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture));
					this.pos += 4;
					break;
				default: builder.Append(c); break;
				}
			}
		}
	}
}
