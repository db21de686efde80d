/*
 * Keeps a circular damager at the buff holder while the holder performs TargetCombatMove. OnApply
 * caches the holder and subscribes to its entity events. Each start of the target move spawns a
 * damager. A CombatMoveEnded event recycles it, and OnRemoved unsubscribes and recycles any
 * damager still out. The damage values come from the Damager component that RequireComponent adds
 * to this buff's object.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat;
using yaga.code.game.combat.datatypes;
using yaga.code.game.utils;
using Strings = yaga.code.game.Strings;

namespace yaga.code.game.buffs
{
    [RequireComponent(typeof(Damager))]
    [AddComponentMenu("Yaga/Buffs/Buff - Spawn Damager On Hold Shield")]
    internal class SpawnDamagerOnHoldShield : BuffEffect
    {
        [Strings.YagaProperty("yaga.code.game.Strings+CombatMoveNames.Values")]
        public string TargetCombatMove;

        public LayerMask TargetLayer;

        /// <summary>
        /// True from a target-move start until the next move end or removal; checked together with
        /// dmgGO before recycling.
        /// </summary>
        bool damagerSpawned;
        Entity buffTarget;
        DamagerID dmgGO;
        
        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);

            this.buffTarget = buffTarget;
            
            buffTarget.RegisterForEvents(OnEntityEvents);

        }

        public override void OnRemoved(Entity buffTarget)
        {
            base.OnRemoved(buffTarget);
            buffTarget.UnregisterFromEvents(OnEntityEvents);
            if (damagerSpawned && dmgGO)
            {
                dmgGO.Recycle();
            }
            damagerSpawned = false;
        }
        
        public override void OnBuffEvent(BuffEvent eventId, Entity buffTarget, Entity other = null,
            HitResultsEventArgs hitResults = null)
        {

            base.OnBuffEvent(eventId, buffTarget, other, hitResults);
        }
        
        private void OnEntityEvents(uint eventId, YagaEventArgs eventArgs)
        {
            if (eventId == (uint)YagaEvent.CombatMoveChanged)
            {
                CombatMoveEventArgs args = (CombatMoveEventArgs) eventArgs;
                
                if (args.Settings.Name == TargetCombatMove)
                {
                    // Starting the move spawns a damager each time. A second start before an end
                    // recycles the previous damager first.
                    if (damagerSpawned && dmgGO)
                    {
                        dmgGO.Recycle();
                    }
                    damagerSpawned = true;
                    
                    SpawnDamager();
                }
            }

            // Any CombatMoveEnded event is accepted here, not only the target move's, as long as a
            // damager is out.
            if (eventId == (uint)YagaEvent.CombatMoveEnded && damagerSpawned)
            {
                damagerSpawned = false;
                
                if (dmgGO)
                {
                    dmgGO.Recycle();
                }
            }
        }

        private void SpawnDamager()
        {
            // The prefab is looked up by the fixed id "Circular" and spawned at the holder's
            // position as it is when the move starts.
            DamagerID dmgID = Globals.Content.Damagers.GetById("Circular");
            
            dmgGO = dmgID.Spawn(buffTarget.transform.position);
            DamagerAttackScript das = dmgGO.GetComponent<DamagerAttackScript>();
            Damager dmg = GetComponent<Damager>();
            
            // The attack values come from the holder and this object's Damager, and are passed to
            // SetProperties together with new default CombatMoveInstanceData.
            var attackData = CombatRules.ComputeAttackValues(buffTarget, dmg, null);
            
            das.SetProperties(dmg.DamagerData, attackData, new CombatMoveInstanceData(), 1.0f); // pass attack values instead of attacker entity
            das.Configure(buffTarget, new CombatMoveData(), Vector2.zero, TargetLayer, null);
        }
    }
}
