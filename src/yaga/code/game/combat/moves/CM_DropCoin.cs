/*
 * Does the same for coins: on the configured animation event it spawns a coin pickup at the
 * source's position along its facing and posts CoinsChanged with CoinsDelta -1.
 */
using static yaga.code.game.Strings;
using yaga.code.engine;
using yaga.code.game.combat.datatypes;
using yaga.code.game.utils;

namespace yaga.code.game.combat.moves
{
	public class CM_DropCoin : CombatMoveScript
	{
		[YagaProperty(AnimationEvents.Path)]
		public string AnimationEvent;
		
		public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
		{
			if(eventName == AnimationEvent)
			{
				Globals.Instance.GameActions.SpawnItem( "item_coin_pickup", sourceEntity.transform.position, movementData.Facing, "drop");
				
				sourceEntity.PostSelfEvent(Events.CoinsChanged, new CoinsChangedEventArgs
				{
					CoinsDelta = -1
				});
			}
		}
	}
}
