using System.Collections.Generic;
using UnityEngine;

namespace yaga.code.engine
{
    /// <summary>
    /// Sits in the first scene and brings in the prefabs that every scene needs (the menus), kept
    /// across scene loads. Content is read from asset bundles only once it has woken, since the
    /// bundles are ready from then on.
    /// </summary>
    public class MandatoryPrefabsHandler : MonoBehaviour
    {
        public List<GameObject> Prefabs;

        public static bool AssetBundlesInitialized { get; private set; }

        void Awake()
        {
            foreach (GameObject prefab in Prefabs)
            {
                DontDestroyOnLoad(Instantiate(prefab));
            }

            AssetBundlesInitialized = true;
        }
    }
}
