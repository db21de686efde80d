/*
 * Event payload carrying the PlayerController whose stats are opened.
 */
using yaga.code.game.behaviours;

namespace yaga.code.engine
{
	public class OpenStatsArgs : YagaEventArgs
	{
		public PlayerController PlayerController;
	}
}
