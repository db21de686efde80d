/*
 * Event payload carrying the pickable entity to remove from the pool.
 */
namespace yaga.code.engine
{
	public class RemovePickableObjectFromPoolEventArgs : YagaEventArgs
	{
		public Entity PickableEntity;
	}
}
