/*
 * Slows the buff target's own time scale while the buff lasts. OnApply subscribes to the target's
 * events and starts an exponential transition from its current multiplier to TargetTimeScale over
 * TransitionDuration. OnRemoved unsubscribes and transitions back to 1. Each step of a transition
 * arrives through UpdateEntityTimeScale.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;

namespace yaga.code.game.buffs.passives
{
    [AddComponentMenu("Yaga/Buffs/Buff - Slow Time")]
    class BuffSlowTime : BuffEffect
    {
        public float TargetTimeScale = 0.1f;
        public float TransitionDuration = 1f;
        Entity buffTarget;


        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);
            // Stored so the transition callback and the event handler can reach the target.
            this.buffTarget = buffTarget;
            this.buffTarget.RegisterForEvents(OnExecutorEvent);

            Globals.Instance.TransitionTimeScale(UpdateEntityTimeScale, buffTarget.TimeScaleMultiplier, TargetTimeScale, TransitionDuration, YagaMath.LerpExp);
        }
        public override void OnRemoved(Entity buffTarget)
        {
            base.OnRemoved(buffTarget);
            this.buffTarget.UnregisterFromEvents(OnExecutorEvent);

            Globals.Instance.TransitionTimeScale(UpdateEntityTimeScale, buffTarget.TimeScaleMultiplier, 1f, TransitionDuration, YagaMath.LerpExp);

        }

        void UpdateEntityTimeScale(float newScale)
        {
            buffTarget.TimeScaleMultiplier = newScale;
        }

        void OnExecutorEvent(uint eventId, YagaEventArgs eventArgs)
        {
            if (eventId == GameEvents.FwEntityExecuteAttack)
            {
                // An executed attack sets the multiplier straight back to normal speed, with no
                // transition.
                buffTarget.TimeScaleMultiplier = 1f;
            }
        }
    }
}
