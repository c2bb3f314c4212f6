// Stand-in for the MiniJSON library: a JSON reader and writer.
// Deserialize gives Dictionary<string, object>, List<object>, string, long (whole numbers that fit), double, bool or null;
// on bad input it gives null and LastDecodeSuccessful() is false. Serialize writes dictionaries, lists and other
// enumerables, strings, numbers (invariant culture), bools and null; any other value (an enum too) is written as its
// ToString() text, and characters outside printable ASCII are written as \u escapes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace MiniJSON
{
    public static class Json
    {
        [ThreadStatic] static bool s_lastDecodeSuccessful;

        public static bool LastDecodeSuccessful() { return s_lastDecodeSuccessful; }

        public static object Deserialize(string json)
        {
            s_lastDecodeSuccessful = false;
            if (json == null) return null;
            Parser parser = new Parser(json);
            try
            {
                object value = parser.ReadValue();
                parser.SkipSpace();
                // Text after the first value makes decoding fail here. The MiniJSON library parses
                // the first value and ignores the rest.
                if (!parser.AtEnd) return null;
                s_lastDecodeSuccessful = true;
                return value;
            }
            catch (FormatException)
            {
                return null;
            }
        }

        public static string Serialize(object obj)
        {
            // Any exception while writing gives null here; the MiniJSON library lets the exception
            // propagate.
            try
            {
                StringBuilder sb = new StringBuilder();
                Write(sb, obj, 0);
                return sb.ToString();
            }
            catch (Exception)
            {
                return null;
            }
        }

        // ---- Reading ----

        sealed class Parser
        {
            readonly string s;
            int pos;

            public Parser(string json) { s = json; }
            public bool AtEnd { get { return pos >= s.Length; } }

            public void SkipSpace() { while (pos < s.Length && char.IsWhiteSpace(s[pos])) pos++; }

            static FormatException Error(string what) { return new FormatException(what); }

            public object ReadValue()
            {
                SkipSpace();
                if (AtEnd) throw Error("unexpected end");
                char c = s[pos];
                switch (c)
                {
                    case '{': return ReadObject();
                    case '[': return ReadArray();
                    case '"': return ReadString();
                    case 't': Expect("true"); return true;
                    case 'f': Expect("false"); return false;
                    case 'n': Expect("null"); return null;
                }
                if (c == '-' || (c >= '0' && c <= '9')) return ReadNumber();
                throw Error("unexpected character");
            }

            void Expect(string word)
            {
                if (string.CompareOrdinal(s, pos, word, 0, word.Length) != 0) throw Error("bad literal");
                pos += word.Length;
            }

            Dictionary<string, object> ReadObject()
            {
                Dictionary<string, object> table = new Dictionary<string, object>();
                pos++;
                SkipSpace();
                if (pos < s.Length && s[pos] == '}') { pos++; return table; }
                while (true)
                {
                    SkipSpace();
                    if (AtEnd || s[pos] != '"') throw Error("object key expected");
                    string key = ReadString();
                    SkipSpace();
                    if (AtEnd || s[pos] != ':') throw Error("':' expected");
                    pos++;
                    table[key] = ReadValue();
                    SkipSpace();
                    if (AtEnd) throw Error("unexpected end");
                    if (s[pos] == ',') { pos++; continue; }
                    if (s[pos] == '}') { pos++; return table; }
                    throw Error("',' or '}' expected");
                }
            }

            List<object> ReadArray()
            {
                List<object> list = new List<object>();
                pos++;
                SkipSpace();
                if (pos < s.Length && s[pos] == ']') { pos++; return list; }
                while (true)
                {
                    list.Add(ReadValue());
                    SkipSpace();
                    if (AtEnd) throw Error("unexpected end");
                    if (s[pos] == ',') { pos++; continue; }
                    if (s[pos] == ']') { pos++; return list; }
                    throw Error("',' or ']' expected");
                }
            }

            string ReadString()
            {
                StringBuilder sb = new StringBuilder();
                pos++;
                while (true)
                {
                    if (AtEnd) throw Error("unterminated string");
                    char c = s[pos++];
                    if (c == '"') return sb.ToString();
                    if (c != '\\')
                    {
                        sb.Append(c);
                        continue;
                    }
                    if (AtEnd) throw Error("unterminated string");
                    char e = s[pos++];
                    switch (e)
                    {
                        case '"': sb.Append('"'); break;
                        case '\\': sb.Append('\\'); break;
                        case '/': sb.Append('/'); break;
                        case 'b': sb.Append('\b'); break;
                        case 'f': sb.Append('\f'); break;
                        case 'n': sb.Append('\n'); break;
                        case 'r': sb.Append('\r'); break;
                        case 't': sb.Append('\t'); break;
                        case 'u':
                            int code;
                            if (pos + 4 > s.Length || !int.TryParse(s.Substring(pos, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out code)) throw Error("bad \\u escape");
                            sb.Append((char)code);
                            pos += 4;
                            break;
                        default: throw Error("bad escape");
                    }
                }
            }

            object ReadNumber()
            {
                int start = pos;
                if (s[pos] == '-') pos++;
                bool whole = true;
                while (pos < s.Length)
                {
                    char c = s[pos];
                    if (c >= '0' && c <= '9') { pos++; continue; }
                    if (c == '.' || c == 'e' || c == 'E' || c == '+' || c == '-') { whole = false; pos++; continue; }
                    break;
                }
                string text = s.Substring(start, pos - start);
                long l;
                if (whole && long.TryParse(text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out l)) return l;
                double d;
                if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return d;
                throw Error("bad number");
            }
        }

        // ---- Writing ----

        static void Write(StringBuilder sb, object value, int depth)
        {
            // This limit of 256 nesting levels exists only in this stub. The MiniJSON library
            // recurses with no limit.
            if (depth > 256) throw new InvalidOperationException("nesting too deep");
            if (value == null) { sb.Append("null"); return; }
            if (value is string) { WriteString(sb, (string)value); return; }
            if (value is bool) { sb.Append((bool)value ? "true" : "false"); return; }
            if (value is char) { WriteString(sb, value.ToString()); return; }
            if (value is float) { WriteReal(sb, (float)value, ((float)value).ToString("R", CultureInfo.InvariantCulture)); return; }
            if (value is double) { WriteReal(sb, (double)value, ((double)value).ToString("R", CultureInfo.InvariantCulture)); return; }
            if (value is int || value is uint || value is long || value is ulong || value is short || value is ushort || value is byte || value is sbyte || value is decimal)
            {
                sb.Append(((IFormattable)value).ToString(null, CultureInfo.InvariantCulture));
                return;
            }
            IDictionary dict = value as IDictionary;
            if (dict != null)
            {
                sb.Append('{');
                bool first = true;
                foreach (DictionaryEntry e in dict)
                {
                    if (!first) sb.Append(',');
                    first = false;
                    WriteString(sb, e.Key.ToString());
                    sb.Append(':');
                    Write(sb, e.Value, depth + 1);
                }
                sb.Append('}');
                return;
            }
            IEnumerable list = value as IEnumerable;
            if (list != null)
            {
                sb.Append('[');
                bool first = true;
                foreach (object item in list)
                {
                    if (!first) sb.Append(',');
                    first = false;
                    Write(sb, item, depth + 1);
                }
                sb.Append(']');
                return;
            }
            WriteString(sb, value.ToString());
        }

        static void WriteReal(StringBuilder sb, double value, string text)
        {
            // NaN and infinity are written as null here, while the MiniJSON library writes their
            // "R" text, such as NaN.
            sb.Append(double.IsNaN(value) || double.IsInfinity(value) ? "null" : text);
        }

        static void WriteString(StringBuilder sb, string text)
        {
            sb.Append('"');
            foreach (char c in text)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c >= ' ' && c <= '~') sb.Append(c);
                        else sb.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
                        break;
                }
            }
            sb.Append('"');
        }
    }
}
