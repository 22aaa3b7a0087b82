/*
 * Static utilities: transform search and parenting, JSON readers and writers used by the event and
 * property classes, drop rolling, distance and hostile-unit search, and formatting. The readers
 * turn a null value or unparsable text into empty, 0, false or a default, and the vector and
 * colour readers accept both the array form the writers produce and a comma-separated string.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BeldeVia.Deploy;
using LitJson;
using UnityEngine;

namespace BeldeVia
{
    public static class Helper
    {
        // any-depth search by name (existing children first); a placeholder creates a missing child
        public static Transform Find(Transform root, string name, bool log = true)
        {
            if (root == null)
            {
                return null;
            }
            // FindDeep searches depth-first, so a match inside an earlier child wins over a direct
            // child listed later; root.Find then covers what FindDeep cannot, such as a
            // slash-separated path.
            Transform t = FindDeep(root, name);
            if (t == null)
            {
                t = root.Find(name);
            }
            if (t != null)
            {
                // Every found object is passed to WindowEventListener.Attach; a miss returns null
                // and warns unless log is false.
                WindowEventListener.Attach(t.gameObject);
            }
            else if (log)
            {
                Debug.LogWarning("Helper.Find: no " + name + " under " + root.name);
            }
            return t;
        }

        private static Transform FindDeep(Transform root, string name)
        {
            // Checks each child's name and then its subtree before moving to the next sibling; the
            // root's own name is never compared.
            for (int i = 0; i < root.childCount; i++)
            {
                Transform c = root.GetChild(i);
                if (c.name == name)
                {
                    return c;
                }
                Transform r = FindDeep(c, name);
                if (r != null)
                {
                    return r;
                }
            }
            return null;
        }

        /// <summary>
        /// Appends every descendant in that same order, excluding root, without clearing the list
        /// first.
        /// </summary>
        public static void Collect(Transform root, List<Transform> all)
        {
            for (int i = 0; i < root.childCount; i++)
            {
                all.Add(root.GetChild(i));
                Collect(root.GetChild(i), all);
            }
        }

        /// <summary>
        /// Resets the local transform so the child sits at the parent's origin, aligned with its
        /// axes at unit scale; only the child itself takes the parent's layer, not its descendants.
        /// </summary>
        public static void AddChild(GameObject child, GameObject parent)
        {
            Transform t = child.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            child.layer = parent.layer;
        }

        public static string GetJsonString(JsonData jd)
        {
            return jd == null ? string.Empty : jd.ToString();
        }

        public static string GetStringByJson(JsonData jd)
        {
            return GetJsonString(jd);
        }

        public static int GetIntByJson(JsonData jd)
        {
            // Parsed as double and truncated toward zero: "7.9" gives 7 and "-7.9" gives -7; empty
            // or non-numeric text gives 0.
            return (int)GetDouble(GetJsonString(jd));
        }

        public static float GetFloatByJson(JsonData jd)
        {
            return (float)GetDouble(GetJsonString(jd));
        }

        public static bool GetBooleanByJson(JsonData jd)
        {
            // Only "1" or "true" in any letter case, after trimming, count as true; "yes", "0" and
            // empty are false.
            string s = GetJsonString(jd).Trim();
            return s == "1" || string.Equals(s, "true", StringComparison.OrdinalIgnoreCase);
        }

        public static Vector3 GetVector3ByJson(JsonData jd)
        {
            float[] f = GetFloats(jd, 3);
            return new Vector3(f[0], f[1], f[2]);
        }

        public static Color GetColorByJson(JsonData jd)
        {
            // Alpha defaults to 1, so "1,0,0" reads as (1, 0, 0, 1); a vector missing components
            // keeps 0 for them.
            float[] f = GetFloats(jd, 4);
            return new Color(f[0], f[1], f[2], f[3]);
        }

        public static List<string> GetListStringByJson(JsonData jd)
        {
            List<string> list = new List<string>();
            // Only an array is read; anything else gives an empty list, and each element is taken
            // as its text.
            if (jd != null && jd.IsArray)
            {
                for (int i = 0; i < jd.Count; i++)
                {
                    list.Add(jd[i].ToString());
                }
            }
            return list;
        }

        private static double GetDouble(string s)
        {
            double d;
            // Invariant culture, so "1.5" parses the same under every device locale;
            // NumberStyles.Float takes signs, exponents and surrounding spaces but no thousands
            // separator, so "1e3" gives 1000 and "1,000" gives 0.
            return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0.0;
        }

        // a vector/color is a JSON array [x,y,z(,w)] or a string "x,y,z" / "(x, y, z)"
        private static float[] GetFloats(JsonData jd, int n)
        {
            float[] f = new float[n];
            if (n == 4)
            {
                f[3] = 1f;
            }
            if (jd == null)
            {
                return f;
            }
            string[] parts;
            if (jd.IsArray)
            {
                parts = new string[jd.Count];
                for (int i = 0; i < jd.Count; i++)
                {
                    parts[i] = jd[i].ToString();
                }
            }
            else
            {
                // Strips brackets, spaces and the letters R, G, B, A from both ends before
                // splitting, so "RGBA(1, 0.5, 0, 1)" and "(1,2,3)" both parse.
                parts = jd.ToString().Trim('(', ')', ' ', 'R', 'G', 'B', 'A').Split(',');
            }
            // Extra parts are ignored, absent ones keep their default, and a part that fails to
            // parse becomes 0.
            for (int i = 0; i < n && i < parts.Length; i++)
            {
                f[i] = (float)GetDouble(parts[i].Trim());
            }
            return f;
        }

        public static void WriterJsonValue(ref JsonWriter writer, string key, string value)
        {
            writer.WritePropertyName(key);
            writer.Write(value);
        }

        public static void WriterJsonValue(ref JsonWriter writer, string key, int value)
        {
            writer.WritePropertyName(key);
            writer.Write(value);
        }

        public static void WriterJsonValue(ref JsonWriter writer, string key, double value)
        {
            writer.WritePropertyName(key);
            writer.Write(value);
        }

        public static void WriterJsonValue(ref JsonWriter writer, string key, bool value)
        {
            writer.WritePropertyName(key);
            writer.Write(value);
        }

        /// <summary>
        /// Vectors and colours are written as arrays, [x,y,z] and [r,g,b,a], the array form
        /// GetFloats reads back.
        /// </summary>
        public static void WriterJsonValue(ref JsonWriter writer, string key, Vector3 value)
        {
            WriteFloats(writer, key, value.x, value.y, value.z);
        }

        public static void WriterJsonValue(ref JsonWriter writer, string key, Color value)
        {
            WriteFloats(writer, key, value.r, value.g, value.b, value.a);
        }

        public static void WriterJsonValue(ref JsonWriter writer, string key, List<string> value)
        {
            writer.WritePropertyName(key);
            writer.WriteArrayStart();
            foreach (string s in value)
            {
                writer.Write(s);
            }
            writer.WriteArrayEnd();
        }

        private static void WriteFloats(JsonWriter writer, string key, params float[] values)
        {
            writer.WritePropertyName(key);
            writer.WriteArrayStart();
            foreach (float v in values)
            {
                // Each float is widened to double, so the JSON holds its exact binary value, e.g.
                // 0.1f appears as about 0.100000001490116.
                writer.Write((double)v);
            }
            writer.WriteArrayEnd();
        }

        public static byte[] ConvertStringToByteArrayForProtocolBuffer(string s)
        {
            return PB.Helper.ConvertStringToByteArrayForProtocolBuffer(s);
        }

        public static string ConvertByteArrayToStringForProtocolBuffer(byte[] bytes)
        {
            return PB.Helper.ConvertByteArrayToStringForProtocolBuffer(bytes);
        }

        public static DateTime ConvertTimeStampToDate(long seconds)
        {
            return DateTimeOffset.FromUnixTimeSeconds(seconds).LocalDateTime;
        }

        public static void StringDictionaryAdd(Dictionary<string, int> dict, string key, int num)
        {
            if (string.IsNullOrEmpty(key))
            {
                return;
            }
            int old;
            // Keeps the largest value per key: adding 3, then 5, then 2 for one key leaves 5; null
            // or empty keys are ignored.
            if (!dict.TryGetValue(key, out old) || old < num)
            {
                dict[key] = num;
            }
        }

        public static void StringListAdd(List<string> list, string s)
        {
            if (!string.IsNullOrEmpty(s) && !list.Contains(s))
            {
                list.Add(s);
            }
        }

        // "mm:ss"
        public static string FormatTime(float seconds)
        {
            // Fractions are dropped, negatives become 0 and minutes do not wrap at 60: 3725.9
            // seconds gives "62:05".
            int s = Mathf.Max(0, (int)seconds);
            return string.Format("{0:D2}:{1:D2}", s / 60, s % 60);
        }

        // one drop per Group, picked by Weight
        public static List<DropMsg> GetDropItems(List<DropMsg> drops)
        {
            List<DropMsg> result = new List<DropMsg>();
            if (drops == null)
            {
                return result;
            }
            // Groups are handled in the order they first appear in drops, and the results follow
            // that order.
            Dictionary<uint, List<DropMsg>> groups = new Dictionary<uint, List<DropMsg>>();
            List<uint> order = new List<uint>();
            foreach (DropMsg d in drops)
            {
                if (!groups.ContainsKey(d.Group))
                {
                    groups.Add(d.Group, new List<DropMsg>());
                    order.Add(d.Group);
                }
                groups[d.Group].Add(d);
            }
            foreach (uint g in order)
            {
                List<DropMsg> list = groups[g];
                uint total = 0;
                foreach (DropMsg d in list)
                {
                    total += d.Weight;
                }
                // A group whose weights sum to zero contributes all of its drops instead of one.
                if (total == 0)
                {
                    result.AddRange(list);
                    continue;
                }
                // Draws an integer in [0, total) and subtracts weights until the remainder falls
                // below one: weights 1, 3 and 6 give total 10, and a draw of 5 passes the first
                // (5-1=4), passes the second (4-3=1) and takes the third.
                int pick = UnityEngine.Random.Range(0, (int)total);
                foreach (DropMsg d in list)
                {
                    if (pick < d.Weight)
                    {
                        result.Add(d);
                        break;
                    }
                    pick -= (int)d.Weight;
                }
            }
            return result;
        }

        public static float DistanceSqr(Vector3 a, Vector3 b, bool ignoreY = true)
        {
            // With ignoreY the height difference is dropped, so distance is measured on the ground
            // plane; squared values spare a square root.
            float dx = a.x - b.x, dy = ignoreY ? 0f : a.y - b.y, dz = a.z - b.z;
            return dx * dx + dy * dy + dz * dz;
        }

        // live units hostile to selfCamp within radius (optionally only ahead of dir, nearest first, at most max)
        public static Unit[] Search(Vector3 center, float radius, int layerMask, Transform[] exclude, ECampType selfCamp,
            bool ignoreY = true, Vector3 dir = default(Vector3), int max = -1, bool nearestFirst = false)
        {
            List<Unit> found = new List<Unit>();
            foreach (Unit u in Singleton<UnitManager>.Instance.UnitList)
            {
                // A unit is skipped when it is not hostile to selfCamp, when its UObject is in
                // exclude, when it is beyond radius, or, with a non-zero dir, when it lies behind
                // center along dir; exclude must not be null, since Array.IndexOf throws on it.
                if (!u.IsHostileTo(selfCamp) || Array.IndexOf(exclude, u.UObject) >= 0
                    || DistanceSqr(center, u.Position, ignoreY) > radius * radius
                    || (dir != Vector3.zero && Vector3.Dot(dir, u.Position - center) < 0f))
                {
                    continue;
                }
                found.Add(u);
            }
            if (nearestFirst)
            {
                found.Sort((a, b) => DistanceSqr(center, a.Position, ignoreY).CompareTo(DistanceSqr(center, b.Position, ignoreY)));
            }
            // A negative max means no limit and 0 gives an empty result; trimming follows sorting,
            // so with nearestFirst the nearest units are kept.
            if (max >= 0 && found.Count > max)
            {
                found.RemoveRange(max, found.Count - max);
            }
            return found.ToArray();
        }

        public static void SendMailForAndroid(string subject, string body, string to, bool html)
        {
            // Opens the device's mail handler through a mailto link; only subject and body are
            // percent-escaped.
            Application.OpenURL("mailto:" + to + "?subject=" + Uri.EscapeDataString(subject) + "&body=" + Uri.EscapeDataString(body));
        }
    }
}
