using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;

namespace yaga.code.game.utils
{
    /// <summary>
    /// An area of the map, given by the transform's position and scale, whose camera settings
    /// apply while the in-game camera is in it: with ChangeZoom the camera takes OrthoSize. It is
    /// applied at start with SetOnStart, when the camera's center enters it, or by a spawn point.
    /// </summary>
    public class YagaCameraRegion : MonoBehaviour
    {
        public TriggerShape TriggerShape;
        public bool SetOnStart = true;
        public bool ChangeZoom;
        public float OrthoSize = 5f;

        private bool wasCameraInside;

        void Start()
        {
            if (SetOnStart)
            {
                ApplyBoundaries();
            }
        }

        public void ApplyBoundaries()
        {
            if (ChangeZoom)
            {
                var proCamera = Globals.Instance.InGameCamera.GetComponent<ProCamera2D>();
                proCamera.UpdateScreenSize(OrthoSize, 1, EaseType.EaseInOut);
            }
        }

        void LateUpdate()
        {
            if (!Globals.Instance)
            {
                return;
            }

            bool isCameraInside = Contains(Globals.Instance.InGameCamera.transform.position);
            if (isCameraInside && !wasCameraInside)
            {
                ApplyBoundaries();
            }

            wasCameraInside = isCameraInside;
        }

        private bool Contains(Vector2 point)
        {
            Vector2 offset = point - (Vector2) transform.position;
            Vector2 extents = transform.localScale * 0.5f;
            if (TriggerShape == TriggerShape.CIRCLE)
            {
                return offset.magnitude <= extents.x;
            }

            return Mathf.Abs(offset.x) <= extents.x && Mathf.Abs(offset.y) <= extents.y;
        }
    }
}
