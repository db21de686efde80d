using UnityEngine;

namespace yaga.code.game.utils
{
    public static class TransformExtensions
    {
        /// <summary>
        /// The first descendant with the name, searched depth first; null when there is none.
        /// </summary>
        public static Transform FindDeepChild(this Transform parent, string name)
        {
            foreach (Transform child in parent)
            {
                if (child.name == name)
                {
                    return child;
                }
                Transform found = child.FindDeepChild(name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
