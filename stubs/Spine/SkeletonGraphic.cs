// Stand-in for spine-unity's SkeletonGraphic (namespace Spine.Unity): a skeleton drawn on a canvas, a UI graphic
// whose colour the game sets. Drawing is the renderer's and is not done.
using UnityEngine.UI;

namespace Spine.Unity
{
    public class SkeletonGraphic : Graphic { }
}
