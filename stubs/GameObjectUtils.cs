// Plain stand-in of the XR Core Utilities GameObject helpers, not the real library.
using UnityEngine;

namespace Unity.XR.CoreUtils
{
    public static class GameObjectUtils
    {
        /// <summary>The first descendant (depth-first, not the object itself) named <paramref name="name"/>, or null.</summary>
        public static GameObject GetNamedChild(this GameObject go, string name)
        {
            for (var i = 0; i < go.transform.childCount; i++)
            {
                var child = go.transform.GetChild(i).gameObject;
                if (child.name == name) return child;
                if ((child = child.GetNamedChild(name)) != null) return child;
            }
            return null;
        }
    }
}
