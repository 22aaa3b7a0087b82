// Stand-in for UnityEngine.Resources and TextAsset (Unity engine): data files from <app>/Resources, placeholders for missing art.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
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
            // parts of the prefab the code relies on without looking them up: Prefabs/<path>.txt lines "child/path Component"
            TextAsset parts = LoadText("Prefabs/" + path);
            foreach (string line in parts == null ? new string[0] : parts.text.Split('\n'))
            {
                string[] f = line.Trim().Split(' ');
                if (f.Length == 2) go.transform.FindPath(f[0], true).gameObject.AddComponent(Type.GetType(f[1]));
            }
            sCache["prefab:" + path] = go;
            return go;
        }
    }
}
