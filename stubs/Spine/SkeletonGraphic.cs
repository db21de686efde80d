// Stand-in for spine-unity's SkeletonGraphic (namespace Spine.Unity): a skeleton drawn on a canvas; it holds
// the colour that the game sets. Drawing is the renderer's and is not done.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonGraphic : MonoBehaviour
    {
        [SerializeField] Color m_Color = Color.white;

        public Color color { get => m_Color; set => m_Color = value; }
    }
}
