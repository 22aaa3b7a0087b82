// Stand-in for UnityEngine.Resources and TextAsset (Unity engine): data files from <app>/Resources, placeholders for missing art.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Serves text assets from files under the app's Resources folder and builds placeholder
    /// GameObjects for prefabs, both cached by path; a Prefabs/&lt;path&gt; text file can prescribe
    /// a placeholder's children, components and field values.
    /// </summary>
    public class TextAsset : Object
    {
        readonly byte[] mBytes;

        public TextAsset(string text)
        {
            mBytes = Encoding.UTF8.GetBytes(text);
        }

        internal TextAsset(byte[] bytes)
        {
            mBytes = bytes;
        }

        public string text
        {
            get { return new UTF8Encoding(false).GetString(mBytes).TrimStart('\uFEFF'); }
        }

        public override string ToString()
        {
            return text;
        }
    }

    public static class Resources
    {
        static readonly string[] sExtensions = { ".json", ".txt", ".bytes" };
        internal static readonly Dictionary<string, Object> sCache = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        // A TextAsset when a data file is there; else (a prefab or model) a placeholder GameObject named after the path's end.
        public static Object Load(string path, Type type)
        {
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                TextAsset text = LoadText(path);
                if (text != null) return text;
            }
            // Unity returns null when no asset is at the path; here a GameObject or plain Object
            // request for a missing file still gets a placeholder, so it is not null.
            if (type.IsAssignableFrom(typeof(GameObject))) return Placeholder(path);
            if (typeof(Component).IsAssignableFrom(type)) return Placeholder(path).GetComponent(type);
            return null;
        }

        static TextAsset LoadText(string path)
        {
            Object cached;
            if (sCache.TryGetValue("text:" + path, out cached)) return (TextAsset)cached;
            foreach (string ext in sExtensions)
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                if (!File.Exists(file)) continue;
                TextAsset text = new TextAsset(File.ReadAllBytes(file));
                text.name = Path.GetFileName(path);
                sCache["text:" + path] = text;
                return text;
            }
            return null;
        }

        static GameObject Placeholder(string path)
        {
            Object cached;
            if (sCache.TryGetValue("prefab:" + path, out cached)) return (GameObject)cached;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            GameObject go = new GameObject(name, false);
            go.mInScene = false;
            go.IsPlaceholder = true;
            // the parts of the prefab the code relies on without making them: Prefabs/<path>.txt
            TextAsset parts = LoadText("Prefabs/" + path);
            foreach (string line in parts == null ? new string[0] : parts.text.Split('\n'))
            {
                if (line.Trim() == "complete") go.IsPlaceholder = false;
                else if (line.Trim().Length > 0) Build(go, line.Trim().Split(new char[] { ' ' }, 3));
            }
            sCache["prefab:" + path] = go;
            return go;
        }

        // "complete" (last) makes no more children on lookup; "child/path Type" adds a component; "child/path Type.field value" sets its field (or property) to a value or "@part,@part..."
        static void Build(GameObject root, string[] f)
        {
            int dot = f.Length == 3 ? f[1].LastIndexOf('.') : f[1].Length;
            Component c = (Component)Part(root, f[0] + ":" + f[1].Substring(0, dot));
            if (f.Length < 3) return;
            FieldInfo field = c.GetType().GetField(f[1].Substring(dot + 1));
            PropertyInfo prop = field == null ? c.GetType().GetProperty(f[1].Substring(dot + 1)) : null;
            if (prop != null)
            {
                prop.SetValue(c, Convert.ChangeType(f[2], prop.PropertyType, CultureInfo.InvariantCulture));
                return;
            }
            object value = f[2];
            if (f[2].StartsWith("@"))
            {
                string[] refs = f[2].Substring(1).Split(new string[] { ",@" }, StringSplitOptions.None);
                Array a = Array.CreateInstance(field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType, refs.Length);
                for (int i = 0; i < refs.Length; i++) a.SetValue(Part(root, refs[i]), i);
                value = field.FieldType.IsArray ? a : a.GetValue(0);
            }
            else if (field.FieldType != typeof(string)) value = Convert.ChangeType(f[2], field.FieldType, CultureInfo.InvariantCulture);
            field.SetValue(c, value);
        }

        // "child/path" is that child, "child/path:Type" its component (made if missing)
        static Object Part(GameObject root, string spec)
        {
            string[] p = spec.Split(':');
            GameObject go = root.transform.FindPath(p[0], true).gameObject;
            if (p.Length == 1) return go;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = a.GetType(p[1]);
                if (t != null) return go.GetComponent(t);
            }
            return null;
        }
    }
}
