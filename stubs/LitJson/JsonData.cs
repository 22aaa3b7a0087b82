// Stand-in for LitJson.JsonData (LitJson library): a JSON value (object, array or scalar).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace LitJson
{
    public class JsonData
    {
        private JsonType mType;
        private object mValue;
        private List<JsonData> mList;
        private Dictionary<string, JsonData> mObject;
        private List<string> mKeys;

        public JsonData()
        {
        }

        public JsonData(bool value) { mType = JsonType.Boolean; mValue = value; }
        public JsonData(int value) { mType = JsonType.Int; mValue = value; }
        public JsonData(long value) { mType = JsonType.Long; mValue = value; }
        public JsonData(double value) { mType = JsonType.Double; mValue = value; }
        public JsonData(string value) { mType = JsonType.String; mValue = value; }

        public static implicit operator JsonData(bool value) { return new JsonData(value); }
        public static implicit operator JsonData(int value) { return new JsonData(value); }
        public static implicit operator JsonData(long value) { return new JsonData(value); }
        public static implicit operator JsonData(double value) { return new JsonData(value); }
        public static implicit operator JsonData(string value) { return new JsonData(value); }

        /// <summary>
        /// These casts convert any held scalar in this stub (a bool through its text, numbers
        /// through Convert), while LitJson throws InvalidCastException unless the instance holds
        /// exactly that type.
        /// </summary>
        public static explicit operator bool(JsonData data) { return data.mType == JsonType.Boolean ? (bool)data.mValue : Convert.ToBoolean(data.ToString(), CultureInfo.InvariantCulture); }
        public static explicit operator int(JsonData data) { return Convert.ToInt32(data.mValue, CultureInfo.InvariantCulture); }
        public static explicit operator long(JsonData data) { return Convert.ToInt64(data.mValue, CultureInfo.InvariantCulture); }
        public static explicit operator double(JsonData data) { return Convert.ToDouble(data.mValue, CultureInfo.InvariantCulture); }
        public static explicit operator string(JsonData data) { return data.ToString(); }

        public bool IsObject { get { return mType == JsonType.Object; } }
        public bool IsArray { get { return mType == JsonType.Array; } }
        public bool IsString { get { return mType == JsonType.String; } }
        public bool IsInt { get { return mType == JsonType.Int; } }
        public bool IsLong { get { return mType == JsonType.Long; } }
        public bool IsDouble { get { return mType == JsonType.Double; } }
        public bool IsBoolean { get { return mType == JsonType.Boolean; } }

        public JsonType GetJsonType()
        {
            return mType;
        }

        public void SetJsonType(JsonType type)
        {
            if (mType == type)
                return;
            mType = type;
            mValue = null;
            mList = type == JsonType.Array ? new List<JsonData>() : null;
            mObject = type == JsonType.Object ? new Dictionary<string, JsonData>() : null;
            mKeys = type == JsonType.Object ? new List<string>() : null;
        }

        public int Count
        {
            // This stub gives 0 for scalars and uninitialised values, whereas LitJson throws
            // InvalidOperationException for anything but an array or object.
            get { return mType == JsonType.Array ? mList.Count : mType == JsonType.Object ? mKeys.Count : 0; }
        }

        public ICollection<string> Keys
        {
            get { EnsureObject(); return mKeys; }
        }

        public bool ContainsKey(string key)
        {
            return mType == JsonType.Object && mObject.ContainsKey(key);
        }

        // A missing key answers null (as a null JSON value would).
        public JsonData this[string key]
        {
            get
            {
                EnsureObject();
                JsonData value;
                // LitJson itself throws KeyNotFoundException for a missing key instead of giving
                // null.
                mObject.TryGetValue(key, out value);
                return value;
            }
            set
            {
                EnsureObject();
                if (!mObject.ContainsKey(key))
                    mKeys.Add(key);
                mObject[key] = value;
            }
        }

        public JsonData this[int index]
        {
            get
            {
                if (mType == JsonType.Object)
                    return mObject[mKeys[index]];
                EnsureArray();
                return mList[index];
            }
            set
            {
                if (mType == JsonType.Object)
                {
                    mObject[mKeys[index]] = value;
                    return;
                }
                EnsureArray();
                mList[index] = value;
            }
        }

        public int Add(JsonData value)
        {
            EnsureArray();
            mList.Add(value);
            return mList.Count - 1;
        }

        public void Clear()
        {
            if (mType == JsonType.Array)
                mList.Clear();
            else if (mType == JsonType.Object)
            {
                mObject.Clear();
                mKeys.Clear();
            }
        }

        public string ToJson()
        {
            JsonWriter writer = new JsonWriter();
            Write(writer);
            return writer.ToString();
        }

        internal void Write(JsonWriter writer)
        {
            switch (mType)
            {
                case JsonType.Object:
                    writer.WriteObjectStart();
                    foreach (string key in mKeys)
                    {
                        writer.WritePropertyName(key);
                        if (mObject[key] == null)
                            writer.Write((string)null);
                        else
                            mObject[key].Write(writer);
                    }
                    writer.WriteObjectEnd();
                    break;
                case JsonType.Array:
                    writer.WriteArrayStart();
                    foreach (JsonData item in mList)
                    {
                        if (item == null)
                            writer.Write((string)null);
                        else
                            item.Write(writer);
                    }
                    writer.WriteArrayEnd();
                    break;
                case JsonType.String: writer.Write((string)mValue); break;
                case JsonType.Int: writer.Write((int)mValue); break;
                case JsonType.Long: writer.Write((long)mValue); break;
                case JsonType.Double: writer.Write((double)mValue); break;
                case JsonType.Boolean: writer.Write((bool)mValue); break;
                default: writer.Write((string)null); break;
            }
        }

        public override string ToString()
        {
            switch (mType)
            {
                // Here arrays and objects give their JSON text and an uninitialised value gives an
                // empty string, while LitJson's ToString gives fixed placeholder text in all three
                // cases.
                case JsonType.Object:
                case JsonType.Array:
                    return ToJson();
                case JsonType.String:
                    return (string)mValue;
                case JsonType.Double:
                    return ((double)mValue).ToString("R", CultureInfo.InvariantCulture);
                case JsonType.None:
                    return string.Empty;
                default:
                    return Convert.ToString(mValue, CultureInfo.InvariantCulture);
            }
        }

        internal object Value
        {
            get { return mValue; }
        }

        private void EnsureObject()
        {
            if (mType == JsonType.None)
                SetJsonType(JsonType.Object);
            if (mType != JsonType.Object)
                throw new InvalidOperationException("JsonData instance is not an object");
        }

        private void EnsureArray()
        {
            if (mType == JsonType.None)
                SetJsonType(JsonType.Array);
            if (mType != JsonType.Array)
                throw new InvalidOperationException("JsonData instance is not an array");
        }
    }
}
