/*
 * Slows gameplay time while the buff holder aims the bearpaw move. Three steps drive it. Starting
 * TargetCombatMove arms listenForAnimationLoop. The "Start" event of "bearclaw_idle" then sets
 * shouldSlowTime, and from then on each OnFirstFrame buff event applies TimeScale. Ending the
 * move, running out of stamina or removing the buff sets the scale back to 1.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;
using Strings = yaga.code.game.Strings;

namespace yaga.code.game.buffs
{
    internal class SlowTimeWhileAimingBearpaw : BuffEffect
    {
        [Strings.YagaProperty("yaga.code.game.Strings+CombatMoveNames.Values")]
        public string TargetCombatMove;

        public float TimeScale = 0.3f;

        /// <summary>
        /// Armed by the move start and cleared by the first idle start or the move end, so only the
        /// first idle start after a move start turns on slow time.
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
            // The scale is set again on every OnFirstFrame event while shouldSlowTime holds, not
            // just once when the animation starts.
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
                if (aea.AnimationName == "bearclaw_idle" && aea.AnimationEvent == "Start")
                {
                    listenForAnimationLoop = false;
                    shouldSlowTime = true;
                }
            }

            if (eventId == (uint) YagaEvent.CombatMoveEnded)
            {
                CombatMoveEndedEventArgs args = (CombatMoveEndedEventArgs) eventArgs;

                if (args.Name == TargetCombatMove)
                {
                    listenForAnimationLoop = false;
                    shouldSlowTime = false;
                    
                    // Return to regular time
                    YagaTime.SetGameplayTimeScale(1.0f);
                }
            }

            // Running out of stamina clears shouldSlowTime but leaves listenForAnimationLoop as it
            // is, so a listener that is still armed can turn slow time on again.
            if (eventId == (uint) YagaEvent.PlayerOutOfStamina)
            {
                shouldSlowTime = false;
                YagaTime.SetGameplayTimeScale(1.0f);
            }
        }

        public override void OnRemoved(Entity buffTarget)
        {
            base.OnRemoved(buffTarget);
            
            // Resets the global scale so that removing the buff while aiming does not leave time
            // slowed.
            YagaTime.SetGameplayTimeScale(1.0f);
        }
    }
}
