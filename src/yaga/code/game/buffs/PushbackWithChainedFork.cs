/*
 * Buff effect that turns on pushback for a grappling-hook combat move when its holder starts the
 * move named in TargetCombatMove. OnApply subscribes to the holder's entity events and caches its
 * CombatMoves, and OnRemoved unsubscribes. On a combat-move-started event with a matching move
 * name, pushback is enabled on the active move's CM_GrapplingHook, using this buff's distance.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat;
using yaga.code.game.combat.datatypes;
using yaga.code.game.combat.moves;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    [AddComponentMenu("Yaga/Buffs/Buff - Add pushback to chainfork")]
    class PushbackWithChainedFork : BuffEffect
    {
        [Strings.YagaProperty("yaga.code.game.Strings+CombatMoveNames.Values")]
        public string TargetCombatMove;
        private CombatMoves cm;
        public float PushbackDistance = 3f;
        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);
            buffTarget.RegisterForEvents(OnEntityEvents);
            cm = buffTarget.GetComponent<CombatMoves>();
        }

        public override void OnRemoved(Entity buffTarget)
        {
            base.OnRemoved(buffTarget);
            buffTarget.UnregisterFromEvents(OnEntityEvents);
        }

        private void OnEntityEvents(uint eventId, YagaEventArgs eventArgs)
        {
            if (eventId == Globals.Instance.EventIndexModule.GetEventId(Strings.Events.COMBAT_MOVE_STARTED))
            {
                CombatMoveEventArgs ea = eventArgs as CombatMoveEventArgs;
                if (ea.Settings.Name == TargetCombatMove)
                {
                    if(cm)
                    {
                        // The settings are written onto the move instance that is already running,
                        // so they affect that use of the move.
                        var grappling = cm.ActiveCombatMove.GetComponent<CM_GrapplingHook>();
                        grappling.ShouldDoPushback = true;
                        grappling.PushbackDistance = PushbackDistance;
                    }
                }
            }
        }
    }
}
