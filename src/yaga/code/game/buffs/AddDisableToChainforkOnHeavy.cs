/*
 * Changes how a named grappling-hook move behaves and adds a buff to heavier targets struck by a
 * heavy hit. OnApply caches the holder's CharacterStats and CombatMoves and subscribes to its own
 * events, and OnRemoved unsubscribes. OnEntityEvents writes HookBehaviourType into the active
 * move's CM_GrapplingHook on CM_STARTED. On ON_HEAVY_HIT it compares weights and buffs the target.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.combat;
using yaga.code.game.combat.datatypes;
using yaga.code.game.combat.defenses;
using yaga.code.game.combat.damagers;
using yaga.code.game.combat.moves;
using yaga.code.game.particles;
using yaga.code.game.user_data;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    [AddComponentMenu("Yaga/Buffs/Buff - Add disable to Chainfork")]
    internal class AddDisableToChainforkOnHeavy : BuffEffect
    {   
        [Strings.YagaProperty("yaga.code.game.Strings+CombatMoveNames.Values")]   public string      TargetCombatMove;
        public HookBehaviourType                                    HookBehaviourType;
        public Buff                                                BuffToBeAppliedOnHit;
        
        private Entity buffTarget;
        private CombatMoves cm;
        /// <summary>
        /// Stats of the buffed entity captured at apply time; the weight check reads these, not
        /// stats from the hit event's Source.
        /// </summary>
        private CharacterStats sourceStats;
        
        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);
            this.buffTarget = buffTarget;
            sourceStats = buffTarget.GetComponent<CharacterStats>();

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
            if (eventId == CombatMoveEvents.CM_STARTED)
            {
                var args = eventArgs as CombatMoveEventArgs;
                
                if (args.Settings.Name == TargetCombatMove && cm)
                {
                    var gh = cm.ActiveCombatMove.GetComponent<CM_GrapplingHook>();
                    
                    // Set on every start of the matching move, so the configured behaviour applies
                    // to each use.
                    gh.HookBehaviourType = HookBehaviourType;
                }
            }
            
            if (eventId == CombatEvents.ON_HEAVY_HIT)
            {
                var args = eventArgs as HookHitEventArgs;
                
                // Both ends of the hit must be present before the target's stats are read.
                if (args.Source && args.Target)
                {
                    var targetStats = args.Target.GetComponent<CharacterStats>();
                    
                    // Strictly lighter only: with source weight 50 and target weight 80 the buff
                    // is added, but with equal weights of 80 it is not.
                    if(sourceStats[Stat.Weight] < targetStats[Stat.Weight])
                    {
                        var buffHolder = args.Target.GetComponent<BuffHolder>();
                        // Targets without a BuffHolder are skipped.
                        if (buffHolder)
                            buffHolder.AddBuff(BuffToBeAppliedOnHit);
                    }
                }
            }
        }
    }
}
