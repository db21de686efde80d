using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace yaga.code.engine
{
    /// <summary>
    /// Finds live entities by id or tag. Entities register themselves when they wake, so the store
    /// knows them even before the Globals object holding it exists.
    /// </summary>
    public class EntityStore : MonoBehaviour
    {
        private static readonly List<Entity> entities = new List<Entity>();

        public static void Register(Entity entity)
        {
            entities.Add(entity);
        }

        public static void Unregister(Entity entity)
        {
            entities.Remove(entity);
        }

        public Entity GetEntityFromId(int id)
        {
            return entities.FirstOrDefault(e => e != null && e.Id == id);
        }

        /// <summary>
        /// Only entities active in the scene; pooled ones waiting for reuse are left out.
        /// </summary>
        public List<Entity> GetEntitiesWithTag(string tag)
        {
            return entities.Where(e => e != null && e.gameObject.activeInHierarchy && e.HasTag(tag)).ToList();
        }

        public Entity GetEntityWithTag(string tag)
        {
            return GetEntitiesWithTag(tag).FirstOrDefault();
        }
    }
}
