using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.combat;
using yaga.code.game.combat.datatypes;
using yaga.code.game.user_data;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    /// <summary>
    /// Adds a bonus to the candidate combat move. This example will modify the speed of the candidate combat move
    /// that the player triggers
    /// </summary>
    [AddComponentMenu("Yaga/Buffs/Buff - Modify CM Damage")]
    class ModifyAttackSpeed : BuffEffect
    {
        // Enter your string as a StringKey
        [Strings.YagaProperty("yaga.code.game.Strings+CombatMoveNames.Values")]
        public string TargetCombatMove;
        /// <summary>
        /// Sets baseTimeScale as an absolute value rather than multiplying it, and it is reset to 1
        /// when the target move ends.
        /// </summary>
        public float AttackSpeedMultiplier = 1;
        private Entity buffTarget;
        private AnimationPlayback animPlayback;
        private bool targetMoveRunning;


        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);
            this.buffTarget = buffTarget;
            buffTarget.RegisterForEvents(OnEntityEvents);
            this.animPlayback = buffTarget.GetComponent<AnimationPlayback>();
        }
        public override void OnRemoved(Entity buffTarget)
        {
            base.OnRemoved(buffTarget);
            buffTarget.UnregisterFromEvents(OnEntityEvents);
            if (targetMoveRunning)
            {
                animPlayback.baseTimeScale = 1;
                targetMoveRunning = false;
            }
        }

        private void OnEntityEvents(uint eventId, YagaEventArgs eventArgs)
        {
            if (eventId == GameEvents.OnCombatMoveStarted)
            {
                var args = eventArgs as CombatMoveEventArgs;
                if (args.Settings.Name == this.TargetCombatMove)
                {
                    // Overwrites any other time scale; it is reset to 1 when the move ends or
                    // the buff is removed mid-move.
                    animPlayback.baseTimeScale = AttackSpeedMultiplier;
                    targetMoveRunning = true;
                }
            }
            else if(eventId == GameEvents.OnCombatMoveEnded)
            {
                var args = eventArgs as CombatMoveEndedEventArgs;
                // Ended events carry the move name directly, not Settings, so the comparison uses
                // args.Name.
                if (args.Name == this.TargetCombatMove)
                {
                    animPlayback.baseTimeScale = 1;
                    targetMoveRunning = false;
                }
            }
        }
    }
}
