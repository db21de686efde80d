/*
 * Keeps a serialized list of Unity objects and finds entries by id. Matching goes through HasId,
 * which subclasses can override; by default an entry matches when its object name equals the id.
 * GetById returns the first match and logs a warning on a miss, while ClearList empties the list
 * in place.
 */
using System.Collections.Generic;
using UnityEngine;

namespace yaga.code.game.scriptableobjects
{
    /// <summary>
    /// Collection of content types library
    /// is able to compare them by item property
    /// </summary>
    [System.Serializable]
    public class ContentTypeLibrary<T> where T : UnityEngine.Object
    {
        public string path;
        public List<T> Items;

        protected virtual bool HasId(T item, string id)
        {
            if (item == null)
            {
                return false;
            }

            return item.name == id;
        }

        protected virtual void OnRebuild(T item)
        {
        }

        public T GetById(string id)
        {
            // A null or empty id returns null without the not-found warning.
            if (string.IsNullOrEmpty(id))
            {
                return null;
            }

            // List.Find returns the first match, so duplicate ids resolve to the earliest entry.
            var item = Items.Find(x => HasId(x, id));
            if (item == null)
            {
                Debug.LogWarning("Requested item was not found: " + id);
            }

            return item;
        }

        public T Find(System.Predicate<T> match)
        {
            return Items.Find(match);
        }

        public void ClearList()
        {
            if (Items != null)
            {
                Items.Clear();
            }
        }

        public void RebuildList()
        {

        }
    }
}
