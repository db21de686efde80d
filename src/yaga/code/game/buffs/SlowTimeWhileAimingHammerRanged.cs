/*
 * Slows gameplay time while the buff holder aims the ranged hammer move. Starting TargetCombatMove
 * arms listenForAnimationLoop. The "Start" event of "ranged_start" then sets shouldSlowTime, and
 * each later OnFirstFrame buff event applies TimeScale. Ending the move, losing guard or removing
 * the buff sets the scale back to 1.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;
using Strings = yaga.code.game.Strings;

namespace yaga.code.game.buffs
{
    internal class SlowTimeWhileAimingHammerRanged : BuffEffect
    {
        [Strings.YagaProperty("yaga.code.game.Strings+CombatMoveNames.Values")]
        public string TargetCombatMove;

        public float TimeScale = 0.3f;

        /// <summary>
        /// Set by the move start and cleared only when the ranged_start animation begins.
        /// </summary>
        private bool listenForAnimationLoop;
        private bool shouldSlowTime;

        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);

            buffTarget.RegisterForEvents(OnEntityEvents);
        }

        public override void OnBuffEvent(BuffEvent eventId, Entity buffTarget, Entity other = null,
            HitResultsEventArgs hitResults = null)
        {
            // The scale is set again on every OnFirstFrame event while shouldSlowTime holds.
            if (eventId == BuffEvent.OnFirstFrame && shouldSlowTime)
            {
                // SLOW TIME
                YagaTime.SetGameplayTimeScale(TimeScale);
            }

            base.OnBuffEvent(eventId, buffTarget, other);
        }

        private void OnEntityEvents(uint eventId, YagaEventArgs eventArgs)
        {
            if (eventId == (uint) YagaEvent.CombatMoveChanged)
            {
                CombatMoveEventArgs cmea = (CombatMoveEventArgs) eventArgs;
                if (cmea.Settings.Name == TargetCombatMove)
                {
                    listenForAnimationLoop = true;
                }
            }

            if (eventId == (uint) YagaEvent.AnimationEvent && listenForAnimationLoop)
            {
                AnimationEventArgs aea = (AnimationEventArgs) eventArgs;
                if (aea.AnimationName == "ranged_start" && aea.AnimationEvent == "Start")
                {
                    listenForAnimationLoop = false;
                    shouldSlowTime = true;
                }
            }

            if (eventId == (uint) YagaEvent.CombatMoveEnded)
            {
                CombatMoveEndedEventArgs args = (CombatMoveEndedEventArgs) eventArgs;

                // The end of the move leaves listenForAnimationLoop unchanged. If the move ends
                // before ranged_start fires, the next ranged_start Start event can still turn on
                // slow time.
                if (args.Name == TargetCombatMove)
                {
                    shouldSlowTime = false;

                    // Return to regular time
                    YagaTime.SetGameplayTimeScale(1.0f);
                }
            }

            // Losing guard stops slow time and restores scale 1 without touching the listener
            // flag.
            if (eventId == (uint) YagaEvent.PlayerLostGuard)
            {
                shouldSlowTime = false;
                YagaTime.SetGameplayTimeScale(1.0f);
            }
        }

        public override void OnRemoved(Entity buffTarget)
        {
            base.OnRemoved(buffTarget);

            // Resets the global scale so that removing the buff mid-aim does not leave time
            // slowed.
            YagaTime.SetGameplayTimeScale(1.0f);
        }
    }
}
