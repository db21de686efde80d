// Stand-in for the Unity engine's UnityEngine.UI scrolling and layout: ScrollRect, the layout groups and LayoutRebuilder
// hold their values; laying out is the renderer's part and is not done.
using UnityEngine.EventSystems;

namespace UnityEngine
{
    [System.Serializable]
    public class RectOffset
    {
        [SerializeField] int m_Right;

        public int right { get => m_Right; set => m_Right = value; }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        [SerializeField] Vector2 m_NormalizedPosition = new Vector2(0f, 1f);

        /// <summary>The scroll position, from (0, 0) at the bottom left to (1, 1) at the top right.</summary>
        public Vector2 normalizedPosition { get => m_NormalizedPosition; set => m_NormalizedPosition = value; }
        public float horizontalNormalizedPosition { get => m_NormalizedPosition.x; set => m_NormalizedPosition.x = value; }
        public float verticalNormalizedPosition { get => m_NormalizedPosition.y; set => m_NormalizedPosition.y = value; }
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
        [SerializeField] RectOffset m_Padding = new RectOffset();

        public RectOffset padding { get => m_Padding; set => m_Padding = value; }
    }

    public class VerticalLayoutGroup : LayoutGroup { }

    public static class LayoutRebuilder
    {
        public static void MarkLayoutForRebuild(RectTransform rect) { }
    }
}
