/*
 * UI request payload that adds the entity recorded as the killer.
 */
namespace yaga.code.engine
{
	public class DeathMenuRequestedArgs : UIRequestedEventArgs
	{
		public Entity Killer;
	}
}
