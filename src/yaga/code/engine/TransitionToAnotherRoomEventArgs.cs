/*
 * Event payload with the entity changing rooms and its spawn point name.
 */
namespace yaga.code.engine
{
	public class TransitionToAnotherRoomEventArgs : YagaEventArgs
	{
		public Entity Entity;
		public string SpawnPointName;
	}
}
