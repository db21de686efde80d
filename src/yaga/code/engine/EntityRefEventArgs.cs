/*
 * Event payload carrying one Entity reference, in the lowercase field entity.
 */
namespace yaga.code.engine
{
	public class EntityRefEventArgs : YagaEventArgs
	{
		public Entity entity;
	}
}
