// Stand-in for LitJson.JsonMapper (LitJson library): parses JSON text and maps it to and from objects
// (public fields and settable properties, lists, arrays, string-keyed dictionaries, enums, primitives).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace LitJson
{
    public static class JsonMapper
    {
        public static JsonData ToObject(string json)
        {
            int pos = 0;
            JsonData data = ReadValue(json, ref pos);
            SkipSpace(json, ref pos);
            if (pos < json.Length)
                throw new JsonException("Unexpected text at " + pos);
            return data;
        }

        public static T ToObject<T>(string json)
        {
            return (T)Map(typeof(T), ToObject(json));
        }

        public static string ToJson(object obj)
        {
            JsonWriter writer = new JsonWriter();
            WriteValue(obj, writer);
            return writer.ToString();
        }

        private static object Map(Type type, JsonData data)
        {
            if (type == typeof(JsonData))
                return data;
            Type nullable = Nullable.GetUnderlyingType(type);
            if (data == null || data.GetJsonType() == JsonType.None)
                return type.IsValueType && nullable == null ? Activator.CreateInstance(type) : null;
            if (nullable != null)
                type = nullable;
            if (type == typeof(string))
                return data.ToString();
            if (type.IsEnum)
                return data.IsString ? Enum.Parse(type, data.ToString()) : Enum.ToObject(type, Convert.ToInt64(data.Value, CultureInfo.InvariantCulture));
            if (type.IsPrimitive || type == typeof(decimal))
                return Convert.ChangeType(data.IsString ? data.ToString() : data.Value, type, CultureInfo.InvariantCulture);
            if (type == typeof(object))
                return data.IsObject || data.IsArray ? (object)data : data.Value;
            if (type.IsArray)
            {
                Type item = type.GetElementType();
                Array array = Array.CreateInstance(item, data.Count);
                for (int i = 0; i < data.Count; i++)
                    array.SetValue(Map(item, data[i]), i);
                return array;
            }
            object obj = Activator.CreateInstance(type);
            if (obj is IList)
            {
                Type item = type.IsGenericType ? type.GetGenericArguments()[0] : typeof(object);
                for (int i = 0; i < data.Count; i++)
                    ((IList)obj).Add(Map(item, data[i]));
                return obj;
            }
            if (obj is IDictionary)
            {
                Type[] args = type.GetGenericArguments();
                foreach (string key in data.Keys)
                    ((IDictionary)obj)[Convert.ChangeType(key, args[0], CultureInfo.InvariantCulture)] = Map(args[1], data[key]);
                return obj;
            }
            foreach (string key in data.Keys)
            {
                FieldInfo field = type.GetField(key, BindingFlags.Public | BindingFlags.Instance);
                if (field != null)
                {
                    field.SetValue(obj, Map(field.FieldType, data[key]));
                    continue;
                }
                PropertyInfo prop = type.GetProperty(key, BindingFlags.Public | BindingFlags.Instance);
                if (prop != null && prop.CanWrite && prop.GetIndexParameters().Length == 0)
                    prop.SetValue(obj, Map(prop.PropertyType, data[key]), null);
            }
            return obj;
        }

        private static void WriteValue(object obj, JsonWriter writer)
        {
            if (obj == null) { writer.Write((string)null); return; }
            JsonData data = obj as JsonData;
            if (data != null) { data.Write(writer); return; }
            if (obj is string) { writer.Write((string)obj); return; }
            if (obj is bool) { writer.Write((bool)obj); return; }
            if (obj is Enum || obj is int || obj is short || obj is sbyte || obj is byte || obj is ushort || obj is uint || obj is long) { writer.Write(Convert.ToInt64(obj, CultureInfo.InvariantCulture)); return; }
            if (obj is ulong) { writer.Write((ulong)obj); return; }
            if (obj is float || obj is double) { writer.Write(Convert.ToDouble(obj, CultureInfo.InvariantCulture)); return; }
            if (obj is decimal) { writer.Write((decimal)obj); return; }
            IDictionary dict = obj as IDictionary;
            if (dict != null)
            {
                writer.WriteObjectStart();
                foreach (DictionaryEntry entry in dict)
                {
                    writer.WritePropertyName(Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
                    WriteValue(entry.Value, writer);
                }
                writer.WriteObjectEnd();
                return;
            }
            IEnumerable list = obj as IEnumerable;
            if (list != null)
            {
                writer.WriteArrayStart();
                foreach (object item in list)
                    WriteValue(item, writer);
                writer.WriteArrayEnd();
                return;
            }
            writer.WriteObjectStart();
            foreach (FieldInfo field in obj.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                writer.WritePropertyName(field.Name);
                WriteValue(field.GetValue(obj), writer);
            }
            foreach (PropertyInfo prop in obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!prop.CanRead || prop.GetIndexParameters().Length > 0)
                    continue;
                writer.WritePropertyName(prop.Name);
                WriteValue(prop.GetValue(obj, null), writer);
            }
            writer.WriteObjectEnd();
        }

        private static void SkipSpace(string s, ref int pos)
        {
            while (pos < s.Length && char.IsWhiteSpace(s[pos]))
                pos++;
        }

        private static JsonData ReadValue(string s, ref int pos)
        {
            SkipSpace(s, ref pos);
            if (pos >= s.Length)
                throw new JsonException("Unexpected end of JSON text");
            char c = s[pos];
            if (c == '{')
            {
                JsonData obj = new JsonData();
                obj.SetJsonType(JsonType.Object);
                pos++;
                SkipSpace(s, ref pos);
                if (pos < s.Length && s[pos] == '}') { pos++; return obj; }
                while (true)
                {
                    SkipSpace(s, ref pos);
                    string key = ReadString(s, ref pos);
                    SkipSpace(s, ref pos);
                    Expect(s, ref pos, ':');
                    obj[key] = ReadValue(s, ref pos);
                    SkipSpace(s, ref pos);
                    if (pos < s.Length && s[pos] == ',') { pos++; continue; }
                    Expect(s, ref pos, '}');
                    return obj;
                }
            }
            if (c == '[')
            {
                JsonData array = new JsonData();
                array.SetJsonType(JsonType.Array);
                pos++;
                SkipSpace(s, ref pos);
                if (pos < s.Length && s[pos] == ']') { pos++; return array; }
                while (true)
                {
                    array.Add(ReadValue(s, ref pos));
                    SkipSpace(s, ref pos);
                    if (pos < s.Length && s[pos] == ',') { pos++; continue; }
                    Expect(s, ref pos, ']');
                    return array;
                }
            }
            // A value starting with a single quote, or a comment, fails in this stub with "Invalid
            // JSON value", while LitJson's reader accepts single-quoted strings and comments by
            // default.
            if (c == '"')
                return new JsonData(ReadString(s, ref pos));
            if (Word(s, ref pos, "true")) return new JsonData(true);
            if (Word(s, ref pos, "false")) return new JsonData(false);
            if (Word(s, ref pos, "null")) return null;
            int start = pos;
            while (pos < s.Length && "+-0123456789.eE".IndexOf(s[pos]) >= 0)
                pos++;
            string num = s.Substring(start, pos - start);
            int i;
            long l;
            double d;
            if (int.TryParse(num, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return new JsonData(i);
            if (long.TryParse(num, NumberStyles.Integer, CultureInfo.InvariantCulture, out l)) return new JsonData(l);
            if (num.Length > 0 && double.TryParse(num, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return new JsonData(d);
            throw new JsonException("Invalid JSON value at " + start);
        }

        private static bool Word(string s, ref int pos, string word)
        {
            if (string.CompareOrdinal(s, pos, word, 0, word.Length) != 0)
                return false;
            pos += word.Length;
            return true;
        }

        private static void Expect(string s, ref int pos, char c)
        {
            if (pos >= s.Length || s[pos] != c)
                throw new JsonException("Expected '" + c + "' at " + pos);
            pos++;
        }

        private static string ReadString(string s, ref int pos)
        {
            Expect(s, ref pos, '"');
            StringBuilder sb = new StringBuilder();
            while (true)
            {
                if (pos >= s.Length)
                    throw new JsonException("Unterminated string");
                char c = s[pos++];
                if (c == '"')
                    return sb.ToString();
                if (c != '\\')
                {
                    sb.Append(c);
                    continue;
                }
                char e = s[pos++];
                switch (e)
                {
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'u': sb.Append((char)int.Parse(s.Substring(pos, 4), NumberStyles.HexNumber)); pos += 4; break;
                    default: sb.Append(e); break;
                }
            }
        }
    }
}
