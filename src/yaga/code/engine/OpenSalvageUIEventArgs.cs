/*
 * Event payload carrying the PlayerReference for the salvage UI.
 */
using yaga.code.game.gameplay;

namespace yaga.code.engine
{
	public class OpenSalvageUIEventArgs : YagaEventArgs
	{
        public PlayerReference Player;
	}
}
