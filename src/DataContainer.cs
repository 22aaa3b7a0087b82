/*
 * Lazily loads one table per key and row type pair from the JSON text resource named after the row
 * type, and serves its rows by key.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using LitJson;
using UnityEngine;

namespace BeldeVia
{
    // One table: Resources/GameData/<row class name>.json, an array of rows, each keyed by its "ID" property.
    public class DataContainer<K, V>
    {
        private static DataContainer<K, V> mInstance;
        private Dictionary<K, V> mItems = new Dictionary<K, V>();
        private List<K> mIDs = new List<K>();

        public static DataContainer<K, V> Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new DataContainer<K, V>();
                    // Loaded on first access; a missing resource leaves the table empty.
                    mInstance.Load();
                }
                return mInstance;
            }
        }

        public Dictionary<K, V> Items
        {
            get { return mItems; }
        }

        public List<K> IDs
        {
            get { return mIDs; }
        }

        public bool Contains(K id)
        {
            return id != null && mItems.ContainsKey(id);
        }

        public V this[K id]
        {
            get
            {
                // A null or unknown ID returns default(V), which is null for class rows, instead
                // of throwing.
                V value = default(V);
                if (id != null)
                    mItems.TryGetValue(id, out value);
                return value;
            }
        }

        private void Load()
        {
            TextAsset text = Resources.Load<TextAsset>("GameData/" + typeof(V).Name);
            if (text == null)
                return;
            JsonData rows = JsonMapper.ToObject(text.text);
            // The text is parsed twice, as raw JSON to read each ID and as a row array, and the
            // two are matched by index i.
            V[] values = JsonMapper.ToObject<V[]>(text.text);
            for (int i = 0; i < rows.Count; i++)
            {
                // The ID text is converted to K with invariant culture, so "12" becomes uint 12; a
                // repeated ID makes Dictionary.Add throw.
                K id = (K)Convert.ChangeType(rows[i]["ID"].ToString(), typeof(K), CultureInfo.InvariantCulture);
                mItems.Add(id, values[i]);
                mIDs.Add(id);
            }
        }
    }
}
