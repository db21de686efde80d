// Stand-in for the Unity engine's RectTransform and RectTransformUtility (the UI module). The anchors sit together at
// the parent's pivot, so the anchored position is the local position's x and y, and the size is sizeDelta.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }

        [SerializeField] Vector2 m_SizeDelta = new Vector2(100f, 100f);
        [SerializeField] Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
        public Vector2 pivot { get => m_Pivot; set => m_Pivot = value; }

        /// <summary>The rectangle in local space, around the pivot.</summary>
        public Rect rect => new Rect(-m_Pivot.x * m_SizeDelta.x, -m_Pivot.y * m_SizeDelta.y, m_SizeDelta.x, m_SizeDelta.y);

        public Vector2 offsetMin => anchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot);
        public Vector2 offsetMax => anchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot);

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            Vector2 s = m_SizeDelta;
            s[(int)axis] = size;
            m_SizeDelta = s;
        }

        internal override void CopyFrom(Transform other)
        {
            base.CopyFrom(other);
            if (other is RectTransform r)
            {
                m_SizeDelta = r.m_SizeDelta;
                m_Pivot = r.m_Pivot;
            }
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>Casts the screen point through the camera (none for an overlay canvas) onto the rectangle's plane
        /// and gives the point there in the rectangle's local space.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            Vector3 origin = cam == null ? (Vector3)screenPoint : cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0f));
            Vector3 direction = cam == null ? Vector3.forward : cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 1f)) - origin;
            Vector3 normal = rect.rotation * Vector3.forward;
            float along = Vector3.Dot(direction, normal);
            if (Mathf.Abs(along) < 1e-6f) return false;
            float distance = Vector3.Dot(rect.position - origin, normal) / along;
            localPoint = rect.InverseTransformPoint(origin + direction * distance);
            return true;
        }
    }
}
