/*
 * Kills the move's target when the tracked animation event fires: any event named
 * TrackedAnimationEvent posts EntityKill to TargetEntity, whatever the animation name.
 */
using static yaga.code.game.Strings;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat.datatypes;

namespace yaga.code.game.combat.moves
{
	internal class CM_Digg : CombatMoveScript
	{
		[YagaProperty(Strings.AnimationEvents.Path)]
		public string TrackedAnimationEvent;
		
		[HideInInspector]
		public Entity TargetEntity;
		
		
		public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
		{
			base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);
			if (eventName != TrackedAnimationEvent)
			{
				return;
			}

			// While TargetEntity is unset, the tracked event does nothing.
			if (TargetEntity)
			{
				TargetEntity.PostSelfEvent(Events.EntityKill);
			}
		}
	}
}
