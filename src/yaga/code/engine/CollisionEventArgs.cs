/*
 * Event payload naming the entity that was collided with.
 */
namespace yaga.code.engine
{
	public class CollisionEventArgs : YagaEventArgs
	{
		public Entity CollidedWith;
	}
}
