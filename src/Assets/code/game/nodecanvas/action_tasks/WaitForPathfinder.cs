/*
 * A NodeCanvas action that waits until the agent is within DistanceCheck of its
 * PathfinderBehaviour's current target, and fails once an optional timeout has passed. The
 * pathfinder is looked up once at init and read on every update.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using yaga.code.game.behaviours;
using yaga.code.game.utils;

namespace Assets.code.game.nodecanvas.action_tasks
{
    [Icon("yaga")]
    [Name("Wait For Pathfinder")]
    [Category("Yaga")]
    public class WaitForPathfinder : ActionTask
    {
        private PathfinderBehaviour pathfinder;
        public float DistanceCheck = 1f;
        /// <summary>
        /// A Timeout of zero or below turns the timeout off; otherwise it is compared against the
        /// task's own elapsedTime.
        /// </summary>
        public float Timeout = -1f;


        protected override string info
        {
            get
            {
                return "Wait for Pathfinder";
            }
        }

        protected override string OnInit()
        {
            pathfinder = agent.GetComponent<PathfinderBehaviour>();
            return base.OnInit();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (Timeout > 0 && elapsedTime > Timeout)
            {
                EndAction(false);
            }
            // Both points become Vector2, so z is ignored: an agent at (0,0) and a target at
            // (0.6,0.6) are about 0.85 apart, under the default 1, so the task succeeds.
            if (Vector2.Distance(agent.transform.position, pathfinder.PathfindingTarget) < DistanceCheck)
            {
                EndAction(true);
            }
        }
    }
}
