/*
 * Asks the agent's Entity to switch animation and finishes either when a timer runs out or when
 * the animation reports completion. OnExecute registers an entity event handler, loads the timer
 * from PlayDuration and posts AnimationChanging, with looping on only in Time mode. In Time mode
 * OnUpdate counts the timer down by the entity's game time. In Event mode the handler ends the
 * action on a Complete event for the same animation name.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;

namespace yaga.code.game.nodecanvas
{
    [Icon("yaga")]
    [Category("Yaga")]
    [Name("Play Animation")]
    public class PlayAnimation : ActionTask
    {
        /// <summary>
        /// Chooses which of the two ways to finish applies; the other is ignored.
        /// </summary>
        public enum FinishAfter
        {
            Event,
            Time
        }
        [RequiredField]
        public string AnimationName;
        public FinishAfter finishAfter;

        public BBParameter<float> PlayDuration = 2.0f;

        private Entity entity;
        protected override string info
        {
            get { return "Play Animation <b>" + AnimationName + "</b>"; }
        }

        private float timer = 0;

        protected override void OnExecute()
        {
            entity = agent.GetComponent<Entity>();
            entity.RegisterForEvents(OnEntityEvent);

            timer = PlayDuration.value;

            entity.PostSelfEvent(YagaEvents.AnimationChanging, new AnimationChangingEventArgs(){ AnimationName = AnimationName, Loop = finishAfter == FinishAfter.Time});
        }
        
        

        protected override void OnUpdate()
        {
            if (finishAfter == FinishAfter.Time)
            {
                // Example: PlayDuration 2 with 0.5 seconds of game time per update ends the action
                // on the fourth update.
                timer -= YagaTime.GetElapsedGameTime(entity);
                if (timer <= 0.0f)
                {
                    EndAction(true);
                }
            }
        }

        void OnEntityEvent(uint eventId, YagaEventArgs eventArgs)
        {
            if (eventId == YagaEvents.AnimationEvent)
            {
                AnimationEventArgs animationEvent = eventArgs as AnimationEventArgs;
                OnAnimationEvent(animationEvent.AnimationName, animationEvent.AnimationEvent, animationEvent.FloatParam, animationEvent.IntParam, animationEvent.StringParam);
            }
        }

        void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
        {
            // Events from other animations are ignored, so another clip's Complete cannot end this
            // one.
            if (finishAfter != FinishAfter.Event || animationName != AnimationName )
            {
                return;
            }
            
            if(eventName == "Complete")
            {
                EndAction(true);
            }
        }
    }
}
