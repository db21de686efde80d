/*
 * Event payload carrying one YagaRoom, in the lowercase field room.
 */
using yaga.code.game.map_generation;

namespace yaga.code.engine
{
	public class RoomRefEventArgs : YagaEventArgs
	{
		public YagaRoom room;
	}
}
