/*
 * Event payload pairing the hook's source entity with the target it hit.
 */
namespace yaga.code.engine
{
	public class HookHitEventArgs : YagaEventArgs
	{
		public Entity Source;
		public Entity Target;
	}
}
