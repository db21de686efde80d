/*
 * Event payload carrying the CombatMoveData settings of a combat move.
 */
using yaga.code.game.combat.datatypes;

namespace yaga.code.engine
{
	public class CombatMoveEventArgs : YagaEventArgs
	{
		public CombatMoveData Settings;
	}
}
