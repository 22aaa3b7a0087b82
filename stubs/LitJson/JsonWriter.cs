// Stand-in for LitJson.JsonWriter (LitJson library): builds JSON text step by step.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace LitJson
{
    public class JsonWriter
    {
        private readonly StringBuilder mText = new StringBuilder();
        private readonly Stack<bool> mFirst = new Stack<bool>();
        private bool mAfterName;

        public void WriteObjectStart() { Value("{"); mFirst.Push(true); }
        public void WriteObjectEnd() { mFirst.Pop(); mText.Append('}'); }
        public void WriteArrayStart() { Value("["); mFirst.Push(true); }
        public void WriteArrayEnd() { mFirst.Pop(); mText.Append(']'); }

        public void WritePropertyName(string name)
        {
            Separate();
            Quote(name);
            mText.Append(':');
            mAfterName = true;
        }

        public void Write(bool value) { Value(value ? "true" : "false"); }
        public void Write(int value) { Value(value.ToString(CultureInfo.InvariantCulture)); }
        public void Write(long value) { Value(value.ToString(CultureInfo.InvariantCulture)); }
        public void Write(ulong value) { Value(value.ToString(CultureInfo.InvariantCulture)); }
        public void Write(decimal value) { Value(value.ToString(CultureInfo.InvariantCulture)); }

        public void Write(double value)
        {
            string text = value.ToString("R", CultureInfo.InvariantCulture);
            if (text.IndexOfAny(new char[] { '.', 'E', 'e' }) < 0)
                text += ".0";
            Value(text);
        }

        public void Write(string value)
        {
            if (value == null)
            {
                Value("null");
                return;
            }
            Separate();
            Quote(value);
        }

        public override string ToString()
        {
            return mText.ToString();
        }

        private void Value(string text)
        {
            Separate();
            mText.Append(text);
        }

        private void Separate()
        {
            if (mAfterName)
            {
                mAfterName = false;
                return;
            }
            if (mFirst.Count == 0)
                return;
            if (!mFirst.Pop())
                mText.Append(',');
            mFirst.Push(false);
        }

        private void Quote(string s)
        {
            mText.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': mText.Append("\\\""); break;
                    case '\\': mText.Append("\\\\"); break;
                    case '\n': mText.Append("\\n"); break;
                    case '\r': mText.Append("\\r"); break;
                    case '\t': mText.Append("\\t"); break;
                    case '\b': mText.Append("\\b"); break;
                    case '\f': mText.Append("\\f"); break;
                    default:
                        if (c < ' ')
                            mText.Append("\\u").Append(((int)c).ToString("x4"));
                        else
                            mText.Append(c);
                        break;
                }
            }
            mText.Append('"');
        }
    }
}
