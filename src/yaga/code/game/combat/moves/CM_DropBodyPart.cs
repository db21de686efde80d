/*
 * On the configured animation event, spawns a body-part pickup at the source entity's position
 * along its facing with "drop", then posts BodyPartsChanged with a delta of -1 so listeners take
 * one part off the count.
 */
using static yaga.code.game.Strings;
using yaga.code.engine;
using yaga.code.game.combat.datatypes;
using yaga.code.game.utils;

namespace yaga.code.game.combat.moves
{
	public class CM_DropBodyPart : CombatMoveScript
	{
		[YagaProperty(AnimationEvents.Path)]
		public string AnimationEvent;
		
		public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
		{
			if(eventName == AnimationEvent)
			{
				Globals.Instance.GameActions.SpawnItem( "item_body_part_pickup", sourceEntity.transform.position, movementData.Facing, "drop");
				
				sourceEntity.PostSelfEvent(Events.BodyPartsChanged, new BodyPartsChangedEventArgs
				{
					BodyPartsDelta = -1
				});
			}
		}
	}
}
