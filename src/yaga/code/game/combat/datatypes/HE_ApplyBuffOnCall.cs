/*
 * Hammer extension that remembers each entity the hammer hits. When the hammer is called, it adds
 * BuffToApply to every remembered entity that still exists and has a BuffHolder.
 */
using yaga.code.engine;
using yaga.code.engine.debug;
using yaga.code.game.buffs;
using yaga.code.game.utils;
using UnityEngine;
using yaga.code.game.combat.datatypes;
using yaga.code.game.combat.damagers;

namespace yaga.code.game.combat.datatypes
{
    [CreateAssetMenu(menuName = "Yaga/Crafting/HammerExtensions/FlyToNearestOnCall")]
    public class HE_ApplyBuffOnCall : HammerExtension
    {
        public Buff BuffToApply;
        
        private RaycastHit2D[] hits;

        public override void OnHammerHit(DMG_FlyingHammer hammer, Entity other, Vector2 direction)
        {
            base.OnHammerHit(hammer, other, direction);

            HammerExtensionsData extensionData = hammer.ExtensionsData;
            // HitEnemiesMemory is a set, so an entity hit twice is buffed once per call. Nothing
            // in this class empties it, so earlier targets are buffed again on later calls.
            extensionData.HitEnemiesMemory.Add(other);
        }

        public override void OnHammerCall(DMG_FlyingHammer hammer)
        {
            // The bad-luck cost is paid on every call, even when no entity is remembered.
            PayBadLuckCost(hammer);
            
            HammerExtensionsData extensionData = hammer.ExtensionsData;

            foreach (var hit in extensionData.HitEnemiesMemory)
            {
                // Unity's == also treats destroyed objects as null, so entities destroyed since
                // the hit are skipped.
                if (hit == null) continue;
                
                BuffHolder holder = hit.GetComponent<BuffHolder>();
                
                if (holder == null)
                    continue;
                
                holder.AddBuff(BuffToApply);
            }
        }
    }
}
