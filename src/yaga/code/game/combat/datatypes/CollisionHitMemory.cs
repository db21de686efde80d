using System.Collections.Generic;
using yaga.code.engine;

namespace yaga.code.game.combat.datatypes
{
    /// <summary>
    /// The entities an attack has hit. Each is forgotten TimeToForget seconds after its last hit,
    /// and counts as remembered once it has been hit the set number of times, so a lasting attack
    /// hits each target that often in that time.
    /// </summary>
    public class CollisionHitMemory
    {
        private class Memory
        {
            public float Age;
            public int Hits;
        }

        public float TimeToForget = 1f;
        private float hitsToRemember = 1f;

        private readonly Dictionary<Entity, Memory> memories = new Dictionary<Entity, Memory>();

        public void SetProperties(float timeToForget, float hitsToRemember)
        {
            TimeToForget = timeToForget;
            this.hitsToRemember = hitsToRemember;
        }

        public void Remember(Entity entity)
        {
            if (!memories.TryGetValue(entity, out Memory memory))
            {
                memories[entity] = memory = new Memory();
            }
            memory.Age = 0f;
            memory.Hits++;
        }

        public bool IsRemembered(Entity entity)
        {
            return memories.TryGetValue(entity, out Memory memory) && memory.Hits >= hitsToRemember;
        }

        public void Remove(Entity entity)
        {
            memories.Remove(entity);
        }

        public void Clear()
        {
            memories.Clear();
        }

        /// <summary>
        /// Ages every memory by the elapsed time and forgets the old ones.
        /// </summary>
        public void Update(float elapsedTime)
        {
            var forgotten = new List<Entity>();
            foreach (var pair in memories)
            {
                pair.Value.Age += elapsedTime;
                if (pair.Value.Age >= TimeToForget)
                {
                    forgotten.Add(pair.Key);
                }
            }
            foreach (Entity entity in forgotten)
            {
                memories.Remove(entity);
            }
        }
    }
}
