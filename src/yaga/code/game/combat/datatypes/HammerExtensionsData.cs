/*
 * Per-hammer scratch state that extensions read and write through hammer.ExtensionsData. It holds
 * two entity sets used by the chain and buff extensions, plus the bounce target, its cached state,
 * an active flag and a counter.
 */
using System.Collections.Generic;
using yaga.code.engine;
using yaga.code.game.behaviours;
using UnityEngine;

namespace yaga.code.game.combat.datatypes
{
    public class HammerExtensionsData
    {
        public HashSet<Entity> ChainHitMemory;
        public HashSet<Entity> HitEnemiesMemory;
        
        public Entity BounceTarget;
        public CharacterState BounceTargetState;
        public bool BounceIsActive = false;
        public int BounceCount = 0;
        
        /// <summary>
        /// Both sets are created empty here, so extensions can add to them without a null check.
        /// </summary>
        public HammerExtensionsData()
        {
            ChainHitMemory = new HashSet<Entity>();
            HitEnemiesMemory = new HashSet<Entity>();
        }
    }
}
