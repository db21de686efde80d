/*
 * Slows gameplay time while the buff holder aims the hook. Starting TargetCombatMove arms
 * listenForAnimationLoop. The "Start" event of "hook_throw_loop" then sets shouldSlowTime, and
 * each OnFirstFrame buff event applies TimeScale. Releasing the hook sets time back to normal and
 * blocks slow time until the move ends. Ending the move or removing the buff also restores scale
 * 1.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;
using Strings = yaga.code.game.Strings;

namespace yaga.code.game.buffs
{
    internal class SlowTimeWhileAimingHook : BuffEffect
    {
        [Strings.YagaProperty("yaga.code.game.Strings+CombatMoveNames.Values")]
        public string TargetCombatMove;

        public float TimeScale = 0.3f;

        private bool listenForAnimationLoop;
        private bool shouldSlowTime;
        /// <summary>
        /// Set by Hook_Released and cleared only when the target move ends. Until then it blocks
        /// slow time, even if the move is started again and the loop animation plays.
        /// </summary>
        private bool hookReleased;

        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);

            buffTarget.RegisterForEvents(OnEntityEvents);
        }

        public override void OnBuffEvent(BuffEvent eventId, Entity buffTarget, Entity other = null,
            HitResultsEventArgs hitResults = null)
        {
            // All three conditions are needed: the loop has started, the state has not been reset,
            // and the hook has not been released.
            if (eventId == BuffEvent.OnFirstFrame && shouldSlowTime && !hookReleased)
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
                if (aea.AnimationName == "hook_throw_loop" && aea.AnimationEvent == "Start")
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
                    // Clears the release block so that the next use of the move can slow time
                    // again.
                    hookReleased = false;

                    // Return to regular time
                    YagaTime.SetGameplayTimeScale(1.0f);
                }
            }

            // Release clears every flag but hookReleased, and it sets the scale back to 1 straight
            // away.
            if (eventId == (uint) YagaEvent.Hook_Released)
            {
                listenForAnimationLoop = false;
                shouldSlowTime = false;
                hookReleased = true;
                YagaTime.SetGameplayTimeScale(1.0f);
            }
        }

        public override void OnRemoved(Entity buffTarget)
        {
            base.OnRemoved(buffTarget);

            YagaTime.SetGameplayTimeScale(1.0f);
        }
    }
}
