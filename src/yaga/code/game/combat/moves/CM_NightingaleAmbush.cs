/*
 * When the "disappear" animation completes, moves the source entity to the current target's
 * position through a MovementChanged event and switches to "ambush"; state.CurrentTarget must be
 * set by then.
 */
namespace yaga.code.game.combat.moves
{
	using combat.datatypes;
	using engine;
	using UnityEngine;

	public class CM_NightingaleAmbush : CombatMoveScript
	{
		public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
		{
			base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);

			if (animationName == "disappear" && eventName == "Complete")
			{
				sourceEntity.PostSelfEvent((uint)Engine.MovementChanged, new MovementChangedEventArgs() {Position = state.CurrentTarget.transform.position});
				this.ChangeEntityAnimation("ambush");
			}
		}
	}
}
