/*
 * String-list removals that do nothing instead of failing: RemoveSafe skips empty or absent
 * entries and removes only the first match, and RemoveIndexSafe ignores indices at or past Count.
 */
using System.Collections.Generic;

namespace yaga.code.game.utils
{
    public static class ListExtensions
    {
        public static void RemoveSafe(this List<string> list, string entry)
        {
            if (string.IsNullOrEmpty(entry)) return;
            if (!list.Contains(entry)) return;
            list.Remove(entry);
        }
        
        public static void RemoveIndexSafe(this List<string> list, int index)
        {
            if (list.Count <= index) return;
            list.RemoveAt(index);
        }
    }
}
