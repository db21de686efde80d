/*
 * Event payload carrying the PlayerController that interacted.
 */
using yaga.code.game.behaviours;

namespace yaga.code.engine
{
	public class UserInteractionEventArgs : YagaEventArgs
	{
		public PlayerController PlayerController;
	}
}
