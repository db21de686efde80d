/*
 * Waits Duration seconds and then succeeds. Time is measured with YagaTime's elapsed game time for
 * the agent's Entity rather than a shared clock.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;

namespace yaga.code.game.nodecanvas
{
    [Category("Yaga")]
    [Icon("yaga")]
    [Name("Wait")]
    public class WaitAction : ActionTask
    {
        public BBParameter<float> Duration;

        private float timelapse;
        private Entity entity;

        protected override void OnExecute()
        {
            base.OnExecute();
            entity = agent.GetComponent<Entity>();
            // This is reset on each execute so a reused task starts from zero.
            timelapse = 0;
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            // The check comes before adding time, so a Duration of zero or less ends on the first
            // update.
            if (timelapse >= Duration.value)
            {
                EndAction(true);
            }
            else
            {
                timelapse += YagaTime.GetElapsedGameTime(entity);
            }
        }
    }
}
