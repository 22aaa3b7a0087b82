using UnityEngine;

namespace BeldeVia
{
    public static class TransformExtension
    {
        // Find(name, true) looks at any depth (a bone of a model), Find(name, false) only at the children
        public static Transform Find(this Transform root, string name, bool recursive)
        {
            return recursive ? Helper.Find(root, name, false) : root.Find(name);
        }
    }
}
