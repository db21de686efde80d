/*
 * Spawns gold pickups when the buff holder's shield takes a melee hit while a chosen combat move
 * is in progress. Two event sources work together. The holder's entity events set enableDrop when
 * TargetCombatMove starts and clear it when that move ends. The global IvanShieldWasHit event,
 * hooked up through ProcessPersistentEvents on each OnFirstFrame buff event, rolls the drop while
 * enableDrop is set.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game.behaviours;
using yaga.code.game.utils;
using Strings = yaga.code.game.Strings;

namespace yaga.code.game.buffs
{
    internal class ShieldDropGoldOnHit : BuffEffect
    {
        [Strings.YagaProperty("yaga.code.game.Strings+CombatMoveNames.Values")]
        public string TargetCombatMove;

        public string GoldItemPickUp = "item_coin_pickup";
        /// <summary>
        /// A percentage from 0 to 100 in the inspector, rolled once per qualifying hit; a success
        /// spawns DropCount pickups.
        /// </summary>
        [Range(0f,100f)]
        public float DropChance = 10.0f;
        public int DropCount = 1;

        /// <summary>
        /// True only between the start and the end of TargetCombatMove; it gates HandleShieldHit.
        /// </summary>
        bool enableDrop;
        Entity buffTarget;
        string uniqueName = "ShieldDropGoldOnHit";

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
        }

        private void OnEntityEvents(uint eventId, YagaEventArgs eventArgs)
        {
            if (eventId == (uint)YagaEvent.CombatMoveChanged)
            {
                var args = eventArgs as CombatMoveEventArgs;
                
                if (args.Settings.Name == TargetCombatMove)
                {
                    enableDrop = true;
                }
            }

            if (eventId == (uint)YagaEvent.CombatMoveEnded)
            {
                var args = eventArgs as CombatMoveEndedEventArgs;
                
                
                // The start is matched on Settings.Name and the end on args.Name; both must equal
                // TargetCombatMove for the gate to open and to close.
                if (args.Name == TargetCombatMove)
                {
                    enableDrop = false;
                }
            }
        }

        public override void OnBuffEvent(BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
        {
            if (eventId == BuffEvent.OnFirstFrame)
            {
                Globals.Instance.Events.ProcessPersistentEvents((uint)YagaEvent.IvanShieldWasHit, uniqueName, HandleShieldHit);
            }
            base.OnBuffEvent(eventId, buffTarget, other);
        }

        private void HandleShieldHit(YagaEventArgs eventArgs)
        {
            var args = eventArgs as IvansShieldWasHitEventArgs;

            // The melee and gate checks short-circuit first, so other hits never use up a chance
            // roll.
            if (args.AttackData.CombatMoveSettings.MeleeAttack && enableDrop && MathHelpers.Chance100(DropChance))
            {
                for (int i = 0; i < DropCount; i++)
                {
                    // Every pickup spawns at the holder's position at the time of the hit.
                    Globals.Instance.GameActions.SpawnItem(GoldItemPickUp, buffTarget.transform.position, "drop");
                }
            }
        }
        
    }
}
