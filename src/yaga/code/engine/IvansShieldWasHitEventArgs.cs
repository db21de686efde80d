/*
 * Event payload with the attacking entity and its AttackData.
 */
using yaga.code.game.components.attackdata;

namespace yaga.code.engine
{
	public class IvansShieldWasHitEventArgs : YagaEventArgs
	{
		public Entity Attacker;
		public AttackData AttackData;
	}
}
