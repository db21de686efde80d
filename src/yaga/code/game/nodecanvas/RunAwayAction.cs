/*
 * Sends the agent's pathfinder to a point min_distance away from the Enemy, on the line from the
 * Enemy through the agent, and ends with success at once. The movement itself is left to
 * PathfinderBehaviour.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using yaga.code.game.behaviours;

namespace yaga.code.game.nodecanvas {
    [Category("Yaga")]
    [Name("Run away")]
    [Icon("yaga")]
    public class RunAwayAction : ActionTask {
        public BBParameter<UnityEngine.Transform> Enemy;
        private PathfinderBehaviour pathfindingBehaviour;
        
        [RequiredField] 
        public BBParameter<float> min_distance = 10;

        protected override string OnInit() {
            pathfindingBehaviour = agent.gameObject.GetComponent<PathfinderBehaviour>();
            return base.OnInit();
        }

        protected override void OnExecute() {
            base.OnExecute();

            GetRunAwayLocation();
            EndAction(true);
        }
        
        private void GetRunAwayLocation() {
		
            UnityEngine.Vector3 enemyLocation = Enemy.value.position;
            UnityEngine.Vector2 direction = (UnityEngine.Vector2)agent.transform.position - (UnityEngine.Vector2)enemyLocation;
            // Example: agent at (2,0), enemy at (0,0) and min_distance 10 give a goal at (10,0).
            // If the two positions coincide, normalized yields zero and the goal is the enemy's
            // own position.
            UnityEngine.Vector2 runAwayDirection = direction.normalized * min_distance.value;
            
            pathfindingBehaviour.PathfindingTarget = (UnityEngine.Vector2)enemyLocation + runAwayDirection;
        }
	}
}
