// Stand-in for Unity's Standard Assets image effects (UnityStandardAssets.ImageEffects): camera effects
// that hold their values; drawing them is the renderer's.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class ImageEffectBase : MonoBehaviour
    {
        [SerializeField] Material m_Material;

        protected Material material => m_Material;
    }

    public class VignetteAndChromaticAberration : MonoBehaviour
    {
        public float intensity = 0.036f;
    }
}
