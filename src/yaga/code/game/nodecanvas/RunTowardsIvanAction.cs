/*
 * Points the agent's pathfinder at a spot on the line from the player entity through the agent,
 * three units inside range_distance from the player, then ends with success at once.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using yaga.code.engine;
using yaga.code.game.behaviours;

namespace yaga.code.game.nodecanvas
{
    [Category("Yaga")]
    [Name("Run Towards Ivan")]
    [Icon("yaga")]
    public class RunTowardsIvanAction : ActionTask
    {
        public BBParameter<Entity> PlayerEntity;
        private PathfinderBehaviour pathfindingBehaviour;

        [RequiredField]
        public BBParameter<float> range_distance = 10;

        protected override string OnInit()
        {
            pathfindingBehaviour = agent.gameObject.GetComponent<PathfinderBehaviour>();
            return base.OnInit();
        }

        protected override void OnExecute()
        {
            base.OnExecute();

            GetRunTowardsLocation();
            EndAction(true);
        }

        private void GetRunTowardsLocation()
        {
            UnityEngine.Vector3 enemyLocation = PlayerEntity.value.transform.position;
            UnityEngine.Vector2 direction = (UnityEngine.Vector2)agent.transform.position - (UnityEngine.Vector2)enemyLocation;
            // Example: range_distance 10 places the goal 7 units from the player. A range_distance
            // below 3 makes the factor negative and puts the goal on the player's far side.
            UnityEngine.Vector2 runTowardsDirection = direction.normalized * (range_distance.value - 3);

            pathfindingBehaviour.PathfindingTarget = (UnityEngine.Vector2)enemyLocation + runTowardsDirection;
        }
    }
}
