/*
 * While the buff is applied, sets the grappling hook behaviour on the holder's active combat move
 * whenever the move named by TargetCombatMove starts. OnApply subscribes to the holder's entity
 * events and caches its CombatMoves. OnRemoved unsubscribes, so the override only happens while
 * the buff is on.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game.behaviours;
using yaga.code.game.combat;
using yaga.code.game.combat.damagers;
using yaga.code.game.combat.moves;
using yaga.code.game.combat.states;
using yaga.code.game.utils;
using Strings = yaga.code.game.Strings;

namespace yaga.code.game.buffs
{
    
    [AddComponentMenu("Yaga/Buffs/Buff - Set Chainfork Type")]
    internal class SetChainforkBehaviourType  : BuffEffect
    {
        

        [Strings.YagaProperty("yaga.code.game.Strings+CombatMoveNames.Values")]
        public string TargetCombatMove;

        /// <summary>
        /// Copied into CM_GrapplingHook.HookBehaviourType on every start of the target move.
        /// </summary>
        public HookBehaviourType HookBehaviourType;
        
        private Entity buffTarget;
        private CombatMoves cm;
        
        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);
            this.buffTarget = buffTarget;
            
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
            if (eventId == (uint)YagaEvent.CombatMoveChanged)
            {
                CombatMoveEventArgs bea = (CombatMoveEventArgs)eventArgs;
                
                // The match is an exact string comparison against the move settings' name.
                if (bea.Settings.Name == TargetCombatMove)
                {
                    if (cm)
                    {
                        // Reads cm.ActiveCombatMove while the change event is being handled, so
                        // the new move has to be active by then and has to carry a
                        // CM_GrapplingHook component.
                        CM_GrapplingHook hook = cm.ActiveCombatMove.GetComponent<CM_GrapplingHook>();
                        hook.HookBehaviourType = HookBehaviourType;
                    }
                }
            }

            
        }
    }
}
