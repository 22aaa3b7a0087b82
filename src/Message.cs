/*
 * Named message carrying a keyed argument bag. AddArg overwrites an existing key instead of
 * throwing. GetArg returns null for a missing key, so callers that cast with as also get null.
 */
using System.Collections.Generic;

namespace BeldeVia
{
    public class Message
    {
        private string mName;
        private Dictionary<string, object> mArgs = new Dictionary<string, object>();

        public Message(string name)
        {
            mName = name;
        }

        public string Name
        {
            get { return mName; }
        }

        public void AddArg(string key, object value)
        {
            mArgs[key] = value;
        }

        public object GetArg(string key)
        {
            object value;
            mArgs.TryGetValue(key, out value);
            return value;
        }
    }
}
