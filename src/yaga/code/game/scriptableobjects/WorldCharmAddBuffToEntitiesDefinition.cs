/*
 * A world charm that puts buffToAdd on entities tagged targetEntityTag while it is active.
 * OnActivated buffs all current tagged entities, OnEvent buffs tagged entities as they spawn, and
 * OnDeactivated removes the buff by Id from each tagged entity. Entities without a BuffHolder are
 * skipped, and every override ends by calling the base implementation.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.buffs;
using yaga.code.game.utils;

namespace yaga.code.game.scriptableobjects {
    [CreateAssetMenu(menuName = "Yaga/Charms/WorldCharm Entity Buff")]
    public class WorldCharmAddBuffToEntitiesDefinition : WorldCharmDefinition
    {
        [Header("Add Buff to Entities")]
        public string targetEntityTag;
        public Buff buffToAdd;

        [ContextMenu("Debug: Add To Player")]
        public void AddToPlayer() {
            var ent = Globals.Instance.CurentGameState.GetPlayer(0).Entity;
            // The debug entry adds the buff itself to player 0, not the charm.
            Globals.Instance.GameActions.AddBuff(ent, buffToAdd.Id);
        }
        
        // Games start by adding all of the current entities one time.
        public override void OnActivated() {
            var allEnts = Globals.Instance.EntityStore.GetEntitiesWithTag(targetEntityTag);
            foreach (var e in allEnts) {
                TrySetBuff(e);
            }

            base.OnActivated();
        }
        
        public override void OnDeactivated() {
            // Entities are queried again at deactivation, so removal reaches only those that carry
            // the tag at that moment.
            var allEnts = Globals.Instance.EntityStore.GetEntitiesWithTag(targetEntityTag);
            foreach (var e in allEnts) {
                var buffHolder = e.GetComponent<BuffHolder>();
                if (buffHolder) {
                    buffHolder.RemoveBuff(buffToAdd.Id);
                }
            }

            base.OnDeactivated();
        }
        
        // When spawned add the buff to them.
        public override void OnEvent(BuffEvent eventId, Entity target, Entity other = null)
        {
            // Only EntitySpawned is handled here; every event, this one included, is still passed
            // on to the base.
            if (eventId == BuffEvent.EntitySpawned)
            {
                if (target.HasTag(targetEntityTag))
                {
                    TrySetBuff(target);
                }
            }
            base.OnEvent(eventId, target, other);
        }

        private void TrySetBuff(Entity e)
        {
            BuffHolder eBuffs = e.GetComponent<BuffHolder>();
            if (eBuffs)
            {
                eBuffs.AddBuff(buffToAdd);
            }
        }
    }
}
