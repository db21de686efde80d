// Stand-in for spine-unity's inspector attributes (namespace Spine.Unity): markers on string fields that name
// an animation or an event of the skeleton.
using UnityEngine;

namespace Spine.Unity
{
    public class SpineAnimation : PropertyAttribute
    {
        public readonly bool includeNone;
        public SpineAnimation(bool includeNone = true) { this.includeNone = includeNone; }
    }

    public class SpineEvent : PropertyAttribute { }
}
