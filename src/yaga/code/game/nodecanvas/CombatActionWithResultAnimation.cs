using NodeCanvas.Framework;
using ParadoxNotion.Design;
using yaga.code.engine;
using yaga.code.game.utils;
using UnityEngine;
using yaga.code.game.combat;
using yaga.code.game.components;

namespace yaga.code.game.nodecanvas
{
    /// <summary>
    /// After the main animation completes, plays a hit or miss follow-up depending on hitMissState,
    /// then succeeds.
    /// </summary>
    [Category("Yaga")]
    [Icon("Yaga")]
    [Name("Combat Action With Result Animation", 0)]
    public class CombatActionWithResultAnimation : CombatAction
    {
        public string MissAnimation;
        public string HitAnimation;
        public string TargetTag;

        private HitMissState hitMissState;
        private string CurrentAnimation;

        protected override string OnInit()
        {
            entity = agent.GetComponent<Entity>();
            entity.RegisterForEvents(OnEntityEvent);
            return base.OnInit();
        }

        /// <summary>
        /// The move counts as a miss until it hits an entity tagged TargetTag.
        /// </summary>
        protected override void OnExecute()
        {
            hitMissState = HitMissState.Miss;
            base.OnExecute();
        }
        /// <summary>
        /// Empty on purpose: completion is driven by animation events, not by polling the active
        /// move as the base class does.
        /// </summary>
        protected override void OnUpdate()
        {
        }

        // Handle Entity Events
        private void OnEntityEvent(uint eventId, YagaEventArgs eventArgs)
        {
            if (eventId == (uint)EntityEvent.SuccessfulHit)
            {
                if ((eventArgs as HitResultsEventArgs).Defender.HasTag(TargetTag))
                    hitMissState = HitMissState.Hit;
                return;
            }
            if (eventId != (uint)EntityEvents.AnimationEvent)
            {
                return;
            }
            // Assumes every AnimationEvent carries AnimationEventArgs; another type would give a
            // null here.
            var animationEvent = eventArgs as AnimationEventArgs;
            OnAnimationEvent(animationEvent.AnimationName, animationEvent.AnimationEvent, animationEvent.FloatParam, animationEvent.IntParam, animationEvent.StringParam);
        }

        // When the carrier is finished playing a not looping animation the complete event is sent, since we have the entity we can register ourselves 
        // and wait for the complete/end event of the animations we are holding
        private void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
        {
            // We are only interested in the complete event
            if (eventName != "Complete")
            {
                return;
            }
            // If the animation playing is the one we are holding the we can either terminate our animation or ask the carrier to play a pickup animation and terminate
            if (animationName == Animation)
            {
                if (hitMissState != HitMissState.NoState)
                {
                    // The follow-up animation plays once (Loop false) so it raises its own
                    // Complete event below.
                    CurrentAnimation = hitMissState == HitMissState.Hit ? HitAnimation : MissAnimation;
                    entity.PostSelfEvent((uint)EntityEvents.AnimationChanging, new AnimationChangingEventArgs
                    {
                        AnimationName = CurrentAnimation,
                        Loop = false
                    });
                }
                else
                {
                    EndAction(true);
                }
                return;
            }
            // Here we know the we have an active Hit or Miss animation, which means that the Hit or Miss animation has been completed, so we can complete.
            if (animationName == MissAnimation || animationName == HitAnimation)
            {
                // Resets the state so the next run starts without a pending follow-up.
                hitMissState = HitMissState.NoState;
                EndAction(true);
            }
        }
    }
}
