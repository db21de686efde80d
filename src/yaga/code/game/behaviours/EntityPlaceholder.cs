using UnityEngine;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
    /// <summary>
    /// Marks where an entity appears: DoSpawn brings it in at this spot, beside the placeholder
    /// under the same parent, once until hasSpawned is cleared.
    /// </summary>
    public class EntityPlaceholder : MonoBehaviour
    {
        public GameObject Prefab;

        [HideInInspector]
        public bool hasSpawned;

        public void DoSpawn()
        {
            if (hasSpawned)
            {
                return;
            }

            hasSpawned = true;
            Prefab.Spawn(transform.parent, transform.localPosition);
        }
    }
}
