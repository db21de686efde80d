// Stand-in for ProCamera2D (Com.LuisPedroFonseca.ProCamera2D): the camera holds its targets and
// follows them at once each LateUpdate, at the centre of the targets weighted by their influence
// (set as its local position, so a parent's offset, such as a shake, adds to it);
// targets added or removed and sizes changed with a duration take effect at once. Follow smoothness
// and the forward focus are held values.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public enum EaseType { EaseInOut }

    public enum TriggerShape { CIRCLE, RECTANGLE }

    [Serializable]
    public class CameraTarget
    {
        public Transform TargetTransform;
        public float TargetInfluenceH = 1f;
        public float TargetInfluenceV = 1f;
        public Vector2 TargetOffset;

        public float TargetInfluence
        {
            set
            {
                TargetInfluenceH = value;
                TargetInfluenceV = value;
            }
        }
    }

    public class ProCamera2D : MonoBehaviour
    {
        public List<CameraTarget> CameraTargets = new List<CameraTarget>();
        public float HorizontalFollowSmoothness = 0.15f;
        public float VerticalFollowSmoothness = 0.15f;

        public CameraTarget AddCameraTarget(Transform targetTransform, float targetInfluenceH = 1f, float targetInfluenceV = 1f, float duration = 0f, Vector2 targetOffset = default)
        {
            var target = new CameraTarget { TargetTransform = targetTransform, TargetInfluenceH = targetInfluenceH, TargetInfluenceV = targetInfluenceV, TargetOffset = targetOffset };
            CameraTargets.Add(target);
            return target;
        }

        public void RemoveCameraTarget(Transform targetTransform, float duration = 0f) => CameraTargets.RemoveAll(t => t.TargetTransform == targetTransform);

        public void RemoveAllCameraTargets(float duration = 0f) => CameraTargets.Clear();

        public void UpdateScreenSize(float newSize, float duration = 0f, EaseType easeType = EaseType.EaseInOut) => GetComponent<Camera>().orthographicSize = newSize;

        public void CenterOnTargets()
        {
            float sumH = 0f, sumV = 0f, x = 0f, y = 0f;
            foreach (CameraTarget target in CameraTargets)
            {
                if (target.TargetTransform == null) continue;
                Vector3 position = target.TargetTransform.position;
                x += (position.x + target.TargetOffset.x) * target.TargetInfluenceH;
                y += (position.y + target.TargetOffset.y) * target.TargetInfluenceV;
                sumH += target.TargetInfluenceH;
                sumV += target.TargetInfluenceV;
            }
            Vector3 camera = transform.localPosition;
            transform.localPosition = new Vector3(sumH > 0f ? x / sumH : camera.x, sumV > 0f ? y / sumV : camera.y, camera.z);
        }

        void LateUpdate() => CenterOnTargets();
    }

    public class ProCamera2DForwardFocus : MonoBehaviour
    {
        public void OnReset() { }
    }
}
