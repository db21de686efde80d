/*
 * Behaviour-tree action that keeps pointing the agent's pathfinder at a blackboard GameObject
 * until a timeout passes. OnInit caches the PathfinderBehaviour. OnExecute and each OnUpdate call
 * SetTarget to send the target again, so a target that moves is still followed.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using yaga.code.game.behaviours;

namespace Assets.code.game.nodecanvas.action_tasks
{
    [Category("Yaga")]
    [Icon("yaga")]
    [Name("Go to target", 0)]

    public class GoToTarget : ActionTask
    {
        public BBParameter<GameObject> Target;
        public BBParameter<float> Timeout;
        PathfinderBehaviour pathfinder;

        protected override string info
        {
            get
            {
                return "Go to " + Target.name;
            }
        }

        protected override string OnInit()
        {
            pathfinder = agent.GetComponent<PathfinderBehaviour>();
            return base.OnInit();
        }

        protected override void OnExecute()
        {
            base.OnExecute();
            SetTarget();

        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            SetTarget();

            // elapsedTime counts from the start of the task. With Timeout 3, the task succeeds on
            // the first update after three seconds, whether or not the agent has arrived.
            if (elapsedTime > Timeout.value)
            {
                EndAction(true);
            }
        }

        void SetTarget()
        {
            if (Target.value == null)
            {
                EndAction(false);
                return;
            }

            pathfinder.PathfindingObjectTarget = Target.value;
        }
    }
}
