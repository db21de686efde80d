/*
 * Event payload carrying the player as an Entity.
 */
namespace yaga.code.engine
{
	public class PlayerEventArgs : YagaEventArgs
	{
		public Entity Player;
	}
}
