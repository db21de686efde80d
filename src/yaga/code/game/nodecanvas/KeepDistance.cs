/*
 * Moves the agent until its distance to a target lies strictly between min_distance and
 * max_distance, or until time_out seconds of the entity's game time pass. Each update measures the
 * distance with YagaMath.IsometricDistanceHack. While the agent is outside that band, the task
 * points the PathfinderBehaviour at the middle of the band, on the line from the target through
 * the agent. A null target ends the action with success at once.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.utils;

namespace yaga.code.game.nodecanvas
{
    [Name("Keep Distance")]
    [Category("Yaga")]
    [Icon("yaga")]
    public class KeepDistance : ActionTask
    {
        [RequiredField] public BBParameter<float> time_out = 3;
        [RequiredField] public BBParameter<float> min_distance = 5;
        [RequiredField] public BBParameter<float> max_distance = 10;
        [RequiredField] public BBParameter<UnityEngine.GameObject> target;

        private float timelapse = 0;
        private PathfinderBehaviour pathfindingBehaviour;
        private Entity agentEntity;

        protected override string info
        {
            get { return "Keep away from " + target; }
        }

        protected override string OnInit()
        {
            pathfindingBehaviour = agent.gameObject.GetComponent<PathfinderBehaviour>();
            agentEntity = agent.gameObject.GetComponent<Entity>();

            timelapse = 0.0f;

            return base.OnInit();
        }

        protected override void OnUpdate()
        {
            // something wrong with the target?
            if (target.value != null)
            {
                // Without an Entity the timer never advances, so only reaching the distance band
                // can end the action.
                if (agentEntity)
                {
                    timelapse += YagaTime.GetElapsedGameTime(agentEntity);
                }


                UnityEngine.Vector2 targetPosition = target.value.transform.position;
                float actualDistance = YagaMath.IsometricDistanceHack(agent.transform.position, targetPosition);
                if ((actualDistance > min_distance.value && actualDistance < max_distance.value)
                    || timelapse >= time_out.value)
                {
                    // This reset matters because OnInit sets timelapse only once, so without it
                    // the next execution would not start its time-out from zero.
                    timelapse = 0.0f;
                    EndAction(true);
                }
                else
                {
                    UnityEngine.Vector2 agentPosition = agent.transform.position;
                    UnityEngine.Vector2 newDirectionOfMotion = agentPosition - targetPosition;
                    newDirectionOfMotion.Normalize();
                    // Example: min_distance 5 and max_distance 10 put the goal 7.5 units from the
                    // target, on the agent's side of it.
                    UnityEngine.Vector2 newPath = targetPosition +
                                                  newDirectionOfMotion * (min_distance.value + max_distance.value) *
                                                  0.5f;
                    pathfindingBehaviour.PathfindingTarget = newPath;
                }
            }
            else
            {
                timelapse = 0.0f;
                EndAction(true);
            }
        }
    }
}
