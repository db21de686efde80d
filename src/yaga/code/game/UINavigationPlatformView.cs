using UnityEngine;

namespace yaga.code.game
{
    /// <summary>
    /// For a navigation list some of whose elements are hidden on this platform: the pointer counts
    /// only the elements shown, and this maps that count to the index in UIElements.
    /// </summary>
    public class UINavigationPlatformView : MonoBehaviour
    {
        public int GetMappedIndex(int index)
        {
            var elements = GetComponent<UINavigationController>().UIElements;
            int shown = 0;
            for (int i = 0; i < elements.Count; i++)
            {
                if (!elements[i].gameObject.activeSelf)
                    continue;

                if (shown == index)
                    return i;
                shown++;
            }

            return index;
        }
    }
}
