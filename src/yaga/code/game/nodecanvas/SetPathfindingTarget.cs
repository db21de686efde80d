/*
 * Writes a blackboard Vector2 into the agent's PathfinderBehaviour as its point target and ends
 * with success at once. The pathfinder is looked up once in OnInit, and the info text shows the
 * bound parameter in the graph editor.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using yaga.code.game.behaviours;

namespace yaga.code.game.nodecanvas
{
    [Icon("yaga")]
    [Name("Set Pathfinding Target")]
    [Category("Yaga")]

    public class SetPathfindingTarget : ActionTask {
        [RequiredField]
        public BBParameter<UnityEngine.Vector2> Target;

        private PathfinderBehaviour pathfindingBehaviour;
        protected override string OnInit() {
            pathfindingBehaviour = agent.gameObject.GetComponent<PathfinderBehaviour>();
            return base.OnInit();
        }

        protected override void OnExecute() {
            base.OnExecute();

            pathfindingBehaviour.PathfindingTarget = Target.value;
            EndAction(true);
        }
        
        protected override string info
        {
            get
            {
                return "Set PathfindingTarget: " + Target;
            }
        }
    }
}
