/*
 * Copies the blackboard GameObject into the agent's PathfinderBehaviour as its object target and
 * ends with success in the same call. OnInit caches the pathfinder, so execution does no component
 * lookup.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using yaga.code.game.behaviours;

namespace yaga.code.game.nodecanvas {
	[Name("Set Pathfinding Object Target")]
	[Category("Yaga")]
	[Icon("yaga")]
	public class SetPathfindingObjectTarget : ActionTask {
		[RequiredField]
		public BBParameter<UnityEngine.GameObject> Target;

		private PathfinderBehaviour pathfindingBehaviour;
		protected override string OnInit() {
			pathfindingBehaviour = agent.gameObject.GetComponent<PathfinderBehaviour>();
			return base.OnInit();
		}

		protected override void OnExecute() {
			base.OnExecute();

			pathfindingBehaviour.PathfindingObjectTarget = Target.value;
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
