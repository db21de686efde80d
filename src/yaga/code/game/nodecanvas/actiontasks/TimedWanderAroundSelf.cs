/*
 * Points the agent's pathfinder at a position held on the blackboard. It then succeeds after
 * Duration seconds of the agent's Entity game time, whether or not the position was reached.
 */
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;
using ParadoxNotion.Design;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.utils;

namespace yaga.code.game.nodecanvas.actiontasks
{
    [Category("Yaga")]
    [Name("Timed wander around self")]
    [Icon("yaga")]
    public class TimedWanderAroundSelf : ActionTask
    {
        /// <summary>
        /// Both parameters must be bound to blackboard variables; the position is supplied from
        /// outside this task.
        /// </summary>
        [BlackboardOnly]
        public BBParameter<Vector2> RandomPos;
        [BlackboardOnly]
        public BBParameter<float> Duration;
        private float elapsed = 0;
        private Entity agentEntity;

        private PathfinderBehaviour pathfinder;

        protected override string OnInit()
        {
            pathfinder = agent.GetComponent<PathfinderBehaviour>();
            agentEntity = agent.GetComponent<Entity>();
            return base.OnInit();
        }

        protected override void OnExecute()
        {
            base.OnExecute();
            pathfinder.PathfindingTarget = RandomPos.value;
            // This is reset on each execute so a reused task waits the full Duration again.
            elapsed = 0;
        }
        protected override void OnUpdate()
        {
            base.OnUpdate();
            // With Duration 2 and steps of 0.5, elapsed reaches 2.0 without ending and ends at
            // 2.5, since the test is strictly greater.
            if(elapsed <= Duration.value){
                elapsed += YagaTime.GetElapsedGameTime(agentEntity);
                if(elapsed > Duration.value){
                    EndAction(true);
                }
            }
        }
    }
}
