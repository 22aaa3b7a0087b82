/*
 * Creates effect objects from prefabs loaded by path through ResourceManager and makes sure each
 * carries a UEffect. When no prefab loads, it falls back to an empty object with that name. The
 * PlayEffect overloads place the effect at a parent or at a given pose and may attach it to the
 * parent. They then start its countdown with a one-second default or a given life.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BeldeVia
{
    public class UEffectManager : Singleton<UEffectManager>
    {
        private const float kDefaultLife = 1f;

        public UEffect PlayEffect(string name, GameObject parent, bool follow, bool autoDestroy = false, Action<UEffect> onHit = null)
        {
            UEffect effect = Create(name, parent.transform.position, parent.transform.rotation);
            if (follow)
            {
                // Setting the parent keeps the world pose from Create, so the effect starts at the
                // parent and then moves with it.
                effect.transform.parent = parent.transform;
            }
            effect.Init(kDefaultLife, onHit);
            return effect;
        }

        public UEffect PlayEffect(string name, Vector3 position, Quaternion rotation, bool follow, bool autoDestroy, Action<UEffect> onHit)
        {
            UEffect effect = Create(name, position, rotation);
            effect.Init(kDefaultLife, onHit);
            return effect;
        }

        public UEffect PlayEffect(string name, GameObject parent, float life, Action<UEffect> onHit)
        {
            UEffect effect = Create(name, parent.transform.position, parent.transform.rotation);
            effect.transform.parent = parent.transform;
            effect.Init(life, onHit);
            return effect;
        }

        public void DestroyEffect(UEffect effect)
        {
            if (effect != null)
            {
                // Destroys the whole object, not just the component.
                Object.Destroy(effect.gameObject);
            }
        }

        private UEffect Create(string name, Vector3 position, Quaternion rotation)
        {
            // LoadGameObject returns Object, and "as" turns a missing or non-GameObject asset into
            // null.
            GameObject prefab = Singleton<ResourceManager>.Instance.LoadGameObject(name) as GameObject;
            GameObject go = prefab != null ? Object.Instantiate(prefab, position, rotation) as GameObject : new GameObject(name);
            go.name = name;
            // Reuses a UEffect already on the prefab instead of adding a second one.
            UEffect effect = go.GetComponent<UEffect>();
            if (effect == null)
            {
                effect = go.AddComponent<UEffect>();
            }
            return effect;
        }
    }
}
