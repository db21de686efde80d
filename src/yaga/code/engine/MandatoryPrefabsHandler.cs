using UnityEngine;

namespace yaga.code.engine
{
    /// <summary>
    /// Sits in the first scene. Content is read from asset bundles only once it has woken, since the
    /// bundles are ready from then on.
    /// </summary>
    public class MandatoryPrefabsHandler : MonoBehaviour
    {
        public static bool AssetBundlesInitialized { get; private set; }

        void Awake()
        {
            AssetBundlesInitialized = true;
        }
    }
}
