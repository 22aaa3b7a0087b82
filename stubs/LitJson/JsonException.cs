// Stand-in for LitJson.JsonException (LitJson library): thrown on malformed JSON text.
using System;

namespace LitJson
{
    public class JsonException : Exception
    {
        public JsonException(string message) : base(message)
        {
        }
    }
}
