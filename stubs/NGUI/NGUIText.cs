// Stand-in for NGUI's Localization, UILocalize and NGUITools: texts are looked up by key (the key itself when no text is loaded).
using System.Collections.Generic;
using UnityEngine;

public static class Localization
{
    static readonly Dictionary<string, string> sTexts = new Dictionary<string, string>();
    static string sLanguage;
    public static string font;

    // Selecting a language loads its "key = value" lines from Resources/<language> and keeps the choice in PlayerPrefs "Language", as NGUI does;
    // the first use selects the saved language ("en" when none is saved).
    public static string language
    {
        get { return sLanguage ?? (language = PlayerPrefs.GetString("Language", "en")); }
        set
        {
            if (sLanguage == value) return;
            sLanguage = value;
            PlayerPrefs.SetString("Language", value);
            sTexts.Clear();
            TextAsset asset = string.IsNullOrEmpty(value) ? null : Resources.Load<TextAsset>(value);
            if (asset == null) return;
            foreach (string line in asset.text.Split('\n'))
            {
                int eq = line.IndexOf('=');
                if (eq > 0) sTexts[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
            }
        }
    }

    public static string Get(string key, bool warnIfMissing = true)
    {
        string val;
        if (key != null && language != null && sTexts.TryGetValue(key, out val)) return val;
        return key;
    }
}

public class UILocalize : MonoBehaviour
{
    public string key;
    bool mLocalized;

    public string value
    {
        set
        {
            UILabel lbl = GetComponent<UILabel>();
            if (lbl != null) lbl.text = value;
        }
    }

    void OnEnable()
    {
        if (mLocalized) OnLocalize();
    }

    void Start()
    {
        mLocalized = true;
        OnLocalize();
    }

    public void OnLocalize()
    {
        if (string.IsNullOrEmpty(key))
        {
            UILabel lbl = GetComponent<UILabel>();
            if (lbl != null) key = lbl.text;
        }
        if (!string.IsNullOrEmpty(key)) value = Localization.Get(key);
    }

    public void ReSetKey(string newKey)
    {
        key = newKey;
        OnLocalize();
    }
}

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab);
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    public static bool IsChild(Transform parent, Transform child)
    {
        for (; child != null; child = child.parent)
        {
            if (child == parent) return true;
        }
        return false;
    }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
        {
            T c = Find<T>(t.gameObject);
            if (c != null) return c;
        }
        return null;
    }

    // The component if the object has one (never adds one to a placeholder).
    internal static T Find<T>(GameObject go) where T : Component
    {
        T[] all = go.GetComponents<T>();
        return all.Length > 0 ? all[0] : null;
    }

    internal static float RealDelta
    {
        get { return Time.unscaledDeltaTime; }
    }

    // Position of t in the space of root (an ancestor of t).
    internal static Vector3 LocalTo(Transform root, Transform t)
    {
        Vector3 p = Vector3.zero;
        for (; t != null && t != root; t = t.parent) p += t.localPosition;
        return p;
    }

    internal static List<Transform> Children(Transform t, bool activeOnly)
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < t.childCount; i++)
        {
            Transform c = t.GetChild(i);
            if (!activeOnly || c.gameObject.activeInHierarchy) list.Add(c);
        }
        return list;
    }

    // 1 by name, 2 left to right, 3 top to bottom (NGUI's Sorting values).
    internal static void SortChildren(List<Transform> list, int sorting)
    {
        if (sorting == 1) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        else if (sorting == 2) list.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
        else if (sorting == 3) list.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
    }
}
