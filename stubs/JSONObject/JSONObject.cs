// Stand-in for the JSONObject library (the Unity asset): a JSON value (null, string, number, bool, object or
// array) parsed from text, read through its fields (str, n, f, i, b, list, keys, GetField, ...) and printed back
// as JSON. Called members only.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

public class JSONObject
{
    public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL, BAKED }

    public Type type = Type.NULL;
    public List<JSONObject> list;
    public List<string> keys;
    public string str;
    public float n;
    public long i;
    public bool b;
    public bool useInt;

    public float f { get { return n; } }

    public bool IsNull { get { return type == Type.NULL; } }
    public bool IsString { get { return type == Type.STRING; } }
    public bool IsNumber { get { return type == Type.NUMBER; } }
    public bool IsObject { get { return type == Type.OBJECT; } }
    public bool IsArray { get { return type == Type.ARRAY; } }
    public bool IsBool { get { return type == Type.BOOL; } }

    public int Count { get { return list == null ? -1 : list.Count; } }

    public JSONObject() { }
    public JSONObject(Type t)
    {
        type = t;
        if (t == Type.ARRAY || t == Type.OBJECT) list = new List<JSONObject>();
        if (t == Type.OBJECT) keys = new List<string>();
    }

    /// <summary>Parses the text; text that isn't JSON leaves a null object (as the library does).</summary>
    public JSONObject(string str, int maxDepth = -2, bool storeExcessLevels = false, bool strict = false)
    {
        // maxDepth and storeExcessLevels are ignored here, and every nesting level is parsed. The
        // library instead stops at maxDepth and can keep the deeper text as a BAKED value.
        if (string.IsNullOrEmpty(str)) return;
        try
        {
            var p = new Parser(str);
            var v = p.ParseValue();
            p.SkipWhitespace();
            if (strict && p.pos < str.Length) throw new FormatException("trailing characters");
            CopyFrom(v);
        }
        catch (FormatException)
        {
            type = Type.NULL;
        }
    }

    void CopyFrom(JSONObject o)
    {
        type = o.type; list = o.list; keys = o.keys; str = o.str; n = o.n; i = o.i; b = o.b; useInt = o.useInt;
    }

    public JSONObject this[int index] { get { return list != null && index >= 0 && index < list.Count ? list[index] : null; } }
    public JSONObject this[string key] { get { return GetField(key); } }

    public JSONObject GetField(string name)
    {
        if (type != Type.OBJECT || keys == null) return null;
        int idx = keys.IndexOf(name);
        return idx >= 0 ? list[idx] : null;
    }

    public bool HasField(string name) { return type == Type.OBJECT && keys != null && keys.Contains(name); }

    public void Add(JSONObject obj)
    {
        if (obj == null) return;
        if (type != Type.ARRAY) { type = Type.ARRAY; if (list == null) list = new List<JSONObject>(); }
        list.Add(obj);
    }

    public void AddField(string name, JSONObject obj)
    {
        if (type != Type.OBJECT) { type = Type.OBJECT; list = list ?? new List<JSONObject>(); keys = keys ?? new List<string>(); }
        keys.Add(name);
        list.Add(obj ?? new JSONObject());
    }

    public void Clear()
    {
        type = Type.NULL; list = null; keys = null; str = null; n = 0; i = 0; b = false;
    }

    /// <summary>An object's fields as strings: strings as they are, numbers and bools printed.</summary>
    public Dictionary<string, string> ToDictionary()
    {
        if (type != Type.OBJECT) return null;
        var d = new Dictionary<string, string>();
        for (int k = 0; k < list.Count; k++)
        {
            var v = list[k];
            switch (v.type)
            {
                case Type.STRING: d[keys[k]] = v.str; break;
                case Type.NUMBER: d[keys[k]] = v.useInt ? v.i.ToString(CultureInfo.InvariantCulture) : v.n.ToString(CultureInfo.InvariantCulture); break;
                case Type.BOOL: d[keys[k]] = v.b ? "true" : "false"; break;
            }
        }
        return d;
    }

    public override string ToString() { var sb = new StringBuilder(); Print(sb); return sb.ToString(); }

    void Print(StringBuilder sb)
    {
        switch (type)
        {
            case Type.NULL: sb.Append("null"); break;
            case Type.BOOL: sb.Append(b ? "true" : "false"); break;
            case Type.NUMBER: sb.Append(useInt ? i.ToString(CultureInfo.InvariantCulture) : n.ToString("R", CultureInfo.InvariantCulture)); break;
            case Type.STRING: case Type.BAKED: Quote(sb, str); break;
            case Type.ARRAY:
                sb.Append('[');
                for (int k = 0; k < list.Count; k++) { if (k > 0) sb.Append(','); list[k].Print(sb); }
                sb.Append(']');
                break;
            case Type.OBJECT:
                sb.Append('{');
                for (int k = 0; k < list.Count; k++) { if (k > 0) sb.Append(','); Quote(sb, keys[k]); sb.Append(':'); list[k].Print(sb); }
                sb.Append('}');
                break;
        }
    }

    static void Quote(StringBuilder sb, string s)
    {
        sb.Append('"');
        foreach (var c in s ?? string.Empty)
        {
            switch (c)
            {
                case '"': sb.Append("\\\""); break;
                case '\\': sb.Append("\\\\"); break;
                case '\n': sb.Append("\\n"); break;
                case '\r': sb.Append("\\r"); break;
                case '\t': sb.Append("\\t"); break;
                default:
                    if (c < 0x20) sb.Append("\\u").Append(((int)c).ToString("x4")); else sb.Append(c);
                    break;
            }
        }
        sb.Append('"');
    }

    sealed class Parser
    {
        readonly string s;
        internal int pos;
        internal Parser(string s) { this.s = s; }

        internal void SkipWhitespace() { while (pos < s.Length && char.IsWhiteSpace(s[pos])) pos++; }

        char Peek() { if (pos >= s.Length) throw new FormatException("unexpected end"); return s[pos]; }

        void Expect(char c) { if (Peek() != c) throw new FormatException("expected " + c + " at " + pos); pos++; }

        internal JSONObject ParseValue()
        {
            SkipWhitespace();
            char c = Peek();
            if (c == '{') return ParseObject();
            if (c == '[') return ParseArray();
            if (c == '"') return new JSONObject { type = Type.STRING, str = ParseString() };
            if (Match("true")) return new JSONObject { type = Type.BOOL, b = true };
            if (Match("false")) return new JSONObject { type = Type.BOOL, b = false };
            if (Match("null")) return new JSONObject();
            return ParseNumber();
        }

        bool Match(string word)
        {
            if (string.CompareOrdinal(s, pos, word, 0, word.Length) != 0) return false;
            pos += word.Length;
            return true;
        }

        JSONObject ParseObject()
        {
            var o = new JSONObject(Type.OBJECT);
            Expect('{');
            SkipWhitespace();
            if (Peek() == '}') { pos++; return o; }
            while (true)
            {
                SkipWhitespace();
                var key = ParseString();
                SkipWhitespace();
                Expect(':');
                o.keys.Add(key);
                o.list.Add(ParseValue());
                SkipWhitespace();
                if (Peek() == ',') { pos++; continue; }
                Expect('}');
                return o;
            }
        }

        JSONObject ParseArray()
        {
            var a = new JSONObject(Type.ARRAY);
            Expect('[');
            SkipWhitespace();
            if (Peek() == ']') { pos++; return a; }
            while (true)
            {
                a.list.Add(ParseValue());
                SkipWhitespace();
                if (Peek() == ',') { pos++; continue; }
                Expect(']');
                return a;
            }
        }

        string ParseString()
        {
            Expect('"');
            var sb = new StringBuilder();
            while (true)
            {
                char c = Peek(); pos++;
                if (c == '"') return sb.ToString();
                if (c != '\\') { sb.Append(c); continue; }
                char e = Peek(); pos++;
                switch (e)
                {
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'u':
                        if (pos + 4 > s.Length) throw new FormatException("bad escape");
                        sb.Append((char)int.Parse(s.Substring(pos, 4), NumberStyles.HexNumber)); pos += 4; break;
                    default: sb.Append(e); break;
                }
            }
        }

        JSONObject ParseNumber()
        {
            int start = pos;
            while (pos < s.Length && "+-0123456789.eE".IndexOf(s[pos]) >= 0) pos++;
            var text = s.Substring(start, pos - start);
            double d;
            if (text.Length == 0 || !double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                throw new FormatException("bad value at " + start);
            var o = new JSONObject { type = Type.NUMBER, n = (float)d, i = (long)d };
            o.useInt = text.IndexOfAny(new[] { '.', 'e', 'E' }) < 0;
            return o;
        }
    }

    // An array or an object.
    public bool isContainer { get { return type == Type.ARRAY || type == Type.OBJECT; } }

    // A field that is there reads as true.
    public static implicit operator bool(JSONObject o) { return o != null; }
}
