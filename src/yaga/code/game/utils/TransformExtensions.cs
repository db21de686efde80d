using System.Collections.Generic;
using UnityEngine;

namespace yaga.code.game.utils
{
    public static class TransformExtensions
    {
        /// <summary>
        /// Searches all descendants, nearest levels first, and returns the first one with the
        /// name, or null.
        /// </summary>
        public static Transform FindDeepChild(this Transform parent, string name)
        {
            var queue = new Queue<Transform>();
            queue.Enqueue(parent);
            while (queue.Count > 0)
            {
                var current = queue.Dequeue();
                foreach (Transform child in current)
                {
                    if (child.name == name)
                    {
                        return child;
                    }

                    queue.Enqueue(child);
                }
            }

            return null;
        }
    }
}
