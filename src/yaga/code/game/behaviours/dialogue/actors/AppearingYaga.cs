/*
 * Acts as a dialogue-triggered actor that plays a one-shot "appear" or "disappear" animation,
 * chosen by the first trigger parameter. Null or empty parameters, extra parameters and unmatched
 * values are ignored. When "appear" completes, it switches to a looping "idle". It adds no
 * follow-up after "disappear".
 */
using UnityEngine;
using yaga.code.game.utils;
using yaga.code.engine;
using static yaga.code.game.Strings;

namespace yaga.code.game.behaviours.dialogue.actors
{
    public class AppearingYaga : YagaBehaviour, ITriggeredActor
    {
        public void Trigger(params string[] parameters)
        {
            if (parameters == null || parameters.Length == 0)
            {
                return;
            }
            string actorParameter = parameters[0];
            switch (actorParameter)
            {
                case Animations.Appear:
                    YagaEventsHelper.ChangeAnimation(entity, "appear", false);
                    break;
                case Animations.Disappear:
                    YagaEventsHelper.ChangeAnimation(entity, "disappear", false);
                    break;
            }

        }

        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            switch (eventId)
            {
                case YagaEvents.AnimationEvent:
                    AnimationEventHandler(eventArgs);
                    break;
            }
        }

        void AnimationEventHandler(YagaEventArgs eventArgs)
        {
            var animEventArgs = eventArgs as AnimationEventArgs;
            // Only the completion of "appear" is handled, so the actor ends a disappearance on
            // that animation's final state.
            if (animEventArgs.AnimationName == "appear" && animEventArgs.AnimationEvent == "Complete")
            {
                YagaEventsHelper.ChangeAnimation(entity, "idle", true);
            }
        }
    }
}
