// Stand-in for spine-unity's SkeletonExtensions (namespace Spine.Unity): the skeleton's colour and a bone's
// local position as engine values.
using UnityEngine;

namespace Spine.Unity
{
    public static class SkeletonExtensions
    {
        public static Color GetColor(this Skeleton s) => new Color(s.r, s.g, s.b, s.a);

        public static void SetColor(this Skeleton skeleton, Color color)
        {
            skeleton.r = color.r;
            skeleton.g = color.g;
            skeleton.b = color.b;
            skeleton.a = color.a;
        }

        public static Vector2 GetLocalPosition(this Bone bone) => new Vector2(bone.x, bone.y);
    }
}
