/*
 * Event payload carrying the player as a PlayerReference, not an Entity.
 */
using yaga.code.game.gameplay;

namespace yaga.code.engine
{
	public class PlayerRefEventArgs : YagaEventArgs
	{
		public PlayerReference Player;
	}
}
