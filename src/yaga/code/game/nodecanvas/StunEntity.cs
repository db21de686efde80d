/*
 * Stuns the agent by posting a StunnedEvent to its Entity, then keeps running until the agent's
 * CharacterState is no longer Stunned. The task keeps no timer of its own; the stun length is
 * passed in the event.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;

namespace yaga.code.game.nodecanvas
{
    [Name("Stun Entity")]
    [Category("Yaga")]
    [Icon("yaga")]
    public class StunEntity : ActionTask<Transform>
    {
        public BBParameter<float> StunDuration;

        private Entity targetEntity;

        protected override string info
        {
            get
            {
                return "Stun for " + StunDuration + " s";
            }
        }

        protected override void OnExecute()
        {
            // An agent without an Entity fails at once and never reaches OnUpdate.
            targetEntity = agent.GetComponent<Entity>();
            if(targetEntity == null){
                EndAction(false);
                return;
            }

            // The duration is read from the blackboard parameter at execute time, so later changes
            // to it do not affect a stun already posted.
            targetEntity.PostSelfEvent(YagaEvents.StunnedEvent, new StunnedEventArgs
            {
                Duration = StunDuration.value
            });
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            var characterState = targetEntity.GetComponent<CharacterState>();
            // Any state other than Stunned counts as done, including a state that has not yet
            // switched when the first update runs.
            if (characterState.State != LifecycleState.Stunned)
            {
                EndAction(true);
            }
        }
    }
}
