// Stand-in for the WyrmTale JSON class (third-party Unity JSON helper): real JSON work on System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.Json;
using UnityEngine;

namespace WyrmTale
{
    // Parsed values: JSON (objects), List<object> (arrays), string, bool, null, and numbers as int, long, ulong or double.
    // Values put in by code are kept as given and converted when read or written.
    public class JSON
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public Dictionary<string, object> fields = new Dictionary<string, object>();

        public object this[string fieldName]
        {
            get { return fieldName != null && fields.TryGetValue(fieldName, out object v) ? v : null; }
            set { fields[fieldName] = value; }
        }

        // Readable text (2-space indent, "\n" line breaks); setting it parses the text and replaces the fields.
        public string serialized
        {
            get { var sb = new StringBuilder(); Write(sb, this, true, 0); return sb.ToString(); }
            set { fields = Parse(value); }
        }

        public string serializedCompact
        {
            get { var sb = new StringBuilder(); Write(sb, this, false, 0); return sb.ToString(); }
        }

        public override string ToString() { return serializedCompact; }

        // Field readers: a missing or null field gives "", 0, false, an empty JSON or an empty array.
        public string ToString(string fieldName) { object v = this[fieldName]; return v == null ? string.Empty : Text(v); }
        public int ToInt(string fieldName) { return AsInt(this[fieldName]); }
        public ulong ToULong(string fieldName) { return AsULong(this[fieldName]); }
        public float ToFloat(string fieldName) { return (float)AsDouble(this[fieldName]); }
        public bool ToBoolean(string fieldName) { return AsBool(this[fieldName]); }
        public JSON ToJSON(string fieldName) { return AsJSON(this[fieldName]) ?? new JSON(); }

        public T[] ToArray<T>(string fieldName)
        {
            object v = this[fieldName];
            if (v == null) return new T[0];
            if (v is string s && s.TrimStart().StartsWith("[")) v = ParseValue(s);
            var result = new List<T>();
            if (v is IEnumerable list && !(v is string) && !(v is IDictionary))
                foreach (object e in list) result.Add((T)ConvertTo(e, typeof(T)));
            else result.Add((T)ConvertTo(v, typeof(T)));
            return result.ToArray();
        }

        public static implicit operator JSON(Vector2 v) { return new JSON { ["x"] = v.x, ["y"] = v.y }; }
        public static implicit operator JSON(Vector3 v) { return new JSON { ["x"] = v.x, ["y"] = v.y, ["z"] = v.z }; }
        public static implicit operator JSON(Vector4 v) { return new JSON { ["x"] = v.x, ["y"] = v.y, ["z"] = v.z, ["w"] = v.w }; }
        public static explicit operator Vector2(JSON j) { return new Vector2(j.ToFloat("x"), j.ToFloat("y")); }
        public static explicit operator Vector3(JSON j) { return new Vector3(j.ToFloat("x"), j.ToFloat("y"), j.ToFloat("z")); }
        public static explicit operator Vector4(JSON j) { return new Vector4(j.ToFloat("x"), j.ToFloat("y"), j.ToFloat("z"), j.ToFloat("w")); }

        // ---- parsing ----
        static readonly JsonDocumentOptions ParseOptions = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };

        static Dictionary<string, object> Parse(string text)
        {
            if (string.IsNullOrWhiteSpace(text)) return new Dictionary<string, object>();
            if (!(ParseValue(text) is JSON j)) throw new FormatException("JSON text is not an object");
            return j.fields;
        }

        static object ParseValue(string text)
        {
            using (JsonDocument doc = JsonDocument.Parse(text, ParseOptions)) return FromElement(doc.RootElement);
        }

        static object FromElement(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var j = new JSON();
                    foreach (JsonProperty p in e.EnumerateObject()) j.fields[p.Name] = FromElement(p.Value);
                    return j;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (JsonElement x in e.EnumerateArray()) list.Add(FromElement(x));
                    return list;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return Number(e.GetRawText());
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        static object Number(string raw)
        {
            if (raw.IndexOfAny(new[] { '.', 'e', 'E' }) < 0)
            {
                if (int.TryParse(raw, NumberStyles.Integer, Inv, out int i)) return i;
                if (long.TryParse(raw, NumberStyles.Integer, Inv, out long l)) return l;
                if (ulong.TryParse(raw, NumberStyles.Integer, Inv, out ulong u)) return u;
            }
            return double.Parse(raw, NumberStyles.Float, Inv);
        }

        // ---- writing ----
        static void Write(StringBuilder sb, object v, bool pretty, int level)
        {
            switch (v)
            {
                case null: sb.Append("null"); return;
                case string s: Quote(sb, s); return;
                case char c: Quote(sb, c.ToString()); return;
                case bool b: sb.Append(b ? "true" : "false"); return;
                case float f: if (float.IsFinite(f)) sb.Append(f.ToString("R", Inv)); else Quote(sb, f.ToString(Inv)); return;
                case double d: if (double.IsFinite(d)) sb.Append(d.ToString("R", Inv)); else Quote(sb, d.ToString(Inv)); return;
                case Enum en: sb.Append(Text(en)); return;
                case JSON j: WriteObject(sb, j.fields, pretty, level); return;
                case IDictionary dict: WriteObject(sb, dict, pretty, level); return;
                case IEnumerable list: WriteArray(sb, list, pretty, level); return;
            }
            if (IsNumber(v)) { sb.Append(((IFormattable)v).ToString(null, Inv)); return; }
            JSON conv = AsJSON(v);
            if (conv != null) WriteObject(sb, conv.fields, pretty, level);
            else Quote(sb, v.ToString());
        }

        static void WriteObject(StringBuilder sb, IDictionary dict, bool pretty, int level)
        {
            if (dict.Count == 0) { sb.Append("{}"); return; }
            sb.Append('{');
            bool first = true;
            foreach (DictionaryEntry kv in dict)
            {
                if (!first) sb.Append(',');
                first = false;
                NewLine(sb, pretty, level + 1);
                Quote(sb, Convert.ToString(kv.Key, Inv));
                sb.Append(pretty ? ": " : ":");
                Write(sb, kv.Value, pretty, level + 1);
            }
            NewLine(sb, pretty, level);
            sb.Append('}');
        }

        static void WriteArray(StringBuilder sb, IEnumerable list, bool pretty, int level)
        {
            sb.Append('[');
            bool first = true;
            foreach (object e in list)
            {
                if (!first) sb.Append(',');
                first = false;
                NewLine(sb, pretty, level + 1);
                Write(sb, e, pretty, level + 1);
            }
            if (!first) NewLine(sb, pretty, level);
            sb.Append(']');
        }

        static void NewLine(StringBuilder sb, bool pretty, int level)
        {
            if (pretty) sb.Append('\n').Append(' ', level * 2);
        }

        static void Quote(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < 0x20) sb.Append("\\u").Append(((int)c).ToString("x4", Inv));
                        else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }

        // ---- conversions ----
        static bool IsNumber(object v)
        {
            return v is int || v is long || v is ulong || v is uint || v is short || v is ushort || v is byte || v is sbyte
                || v is float || v is double || v is decimal;
        }

        static string Text(object v)
        {
            switch (v)
            {
                case null: return string.Empty;
                case string s: return s;
                case float f: return f.ToString("R", Inv);
                case double d: return d.ToString("R", Inv);
                case Enum en: return Convert.ChangeType(en, Enum.GetUnderlyingType(en.GetType()), Inv).ToString();
                case JSON j: return j.serializedCompact;
                case IEnumerable _ when !(v is string):
                    var sb = new StringBuilder(); Write(sb, v, false, 0); return sb.ToString();
            }
            if (IsNumber(v)) return ((IFormattable)v).ToString(null, Inv);
            JSON conv = AsJSON(v);
            return conv != null ? conv.serializedCompact : v.ToString();
        }

        static double AsDouble(object v)
        {
            switch (v)
            {
                case null: return 0;
                case bool b: return b ? 1 : 0;
                case string s: return double.TryParse(s.Trim(), NumberStyles.Float | NumberStyles.AllowThousands, Inv, out double d) ? d : 0;
                case Enum en: return Convert.ToDouble(Convert.ChangeType(en, Enum.GetUnderlyingType(en.GetType()), Inv), Inv);
            }
            return IsNumber(v) ? Convert.ToDouble(v, Inv) : 0;
        }

        static int AsInt(object v)
        {
            if (v is int i) return i;
            if (v is string s && int.TryParse(s.Trim(), NumberStyles.Integer, Inv, out int p)) return p;
            if (v is long || v is ulong || v is uint) return unchecked((int)AsLong(v));
            return (int)AsDouble(v);
        }

        static long AsLong(object v)
        {
            switch (v)
            {
                case long l: return l;
                case ulong u: return unchecked((long)u);
                case int i: return i;
                case uint ui: return ui;
                case string s when long.TryParse(s.Trim(), NumberStyles.Integer, Inv, out long p): return p;
            }
            return (long)AsDouble(v);
        }

        static ulong AsULong(object v)
        {
            switch (v)
            {
                case ulong u: return u;
                case long l: return unchecked((ulong)l);
                case int i: return unchecked((ulong)i);
                case uint ui: return ui;
                case string s when ulong.TryParse(s.Trim(), NumberStyles.Integer, Inv, out ulong p): return p;
                case string s when long.TryParse(s.Trim(), NumberStyles.Integer, Inv, out long l): return unchecked((ulong)l);
            }
            double d = AsDouble(v);
            return d <= 0 ? 0 : (ulong)d;
        }

        static bool AsBool(object v)
        {
            switch (v)
            {
                case null: return false;
                case bool b: return b;
                case string s:
                    s = s.Trim();
                    if (bool.TryParse(s, out bool r)) return r;
                    return double.TryParse(s, NumberStyles.Float, Inv, out double d) && d != 0;
            }
            return AsDouble(v) != 0;
        }

        // Any value as a JSON object: itself, object text, a dictionary, or a type with a conversion to JSON; else null.
        static JSON AsJSON(object v)
        {
            switch (v)
            {
                case null: return null;
                case JSON j: return j;
                case string s:
                    if (!s.TrimStart().StartsWith("{")) return null;
                    try { return ParseValue(s) as JSON; } catch (JsonException) { return null; }
                case IDictionary dict:
                    var r = new JSON();
                    foreach (DictionaryEntry kv in dict) r.fields[Convert.ToString(kv.Key, Inv)] = kv.Value;
                    return r;
            }
            MethodInfo op = FindConversion(v.GetType(), typeof(JSON));
            return op == null ? null : (JSON)op.Invoke(null, new[] { v });
        }

        static object ConvertTo(object e, Type t)
        {
            if (e == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t.IsInstanceOfType(e)) return e;
            if (t == typeof(string)) return Text(e);
            if (t == typeof(int)) return AsInt(e);
            if (t == typeof(long)) return AsLong(e);
            if (t == typeof(ulong)) return AsULong(e);
            if (t == typeof(uint)) return unchecked((uint)AsLong(e));
            if (t == typeof(short)) return unchecked((short)AsLong(e));
            if (t == typeof(byte)) return unchecked((byte)AsLong(e));
            if (t == typeof(float)) return (float)AsDouble(e);
            if (t == typeof(double)) return AsDouble(e);
            if (t == typeof(decimal)) return (decimal)AsDouble(e);
            if (t == typeof(bool)) return AsBool(e);
            if (t.IsEnum) return e is string s ? Enum.Parse(t, s, true) : Enum.ToObject(t, AsLong(e));
            if (t == typeof(JSON)) return AsJSON(e);
            MethodInfo op = FindConversion(typeof(JSON), t);
            JSON j = AsJSON(e);
            if (op != null && j != null) return op.Invoke(null, new object[] { j });
            throw new InvalidCastException("Cannot convert " + e.GetType().Name + " to " + t.Name);
        }

        static readonly Dictionary<(Type, Type), MethodInfo> conversions = new Dictionary<(Type, Type), MethodInfo>();

        // A user-defined implicit or explicit operator from 'from' (or a base type) to 'to', declared on either type.
        static MethodInfo FindConversion(Type from, Type to)
        {
            lock (conversions)
            {
                if (conversions.TryGetValue((from, to), out MethodInfo cached)) return cached;
                MethodInfo found = null;
                foreach (Type owner in new[] { to, from })
                {
                    foreach (MethodInfo m in owner.GetMethods(BindingFlags.Public | BindingFlags.Static))
                    {
                        if (m.Name != "op_Implicit" && m.Name != "op_Explicit") continue;
                        ParameterInfo[] ps = m.GetParameters();
                        if (m.ReturnType == to && ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(from)) { found = m; break; }
                    }
                    if (found != null) break;
                }
                conversions[(from, to)] = found;
                return found;
            }
        }
    }
}
