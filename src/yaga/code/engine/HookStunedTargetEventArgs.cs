/*
 * Event payload carrying the entity that the hook stunned.
 */
namespace yaga.code.engine
{
	public class HookStunedTargetEventArgs : YagaEventArgs
	{
		public Entity HookTarget;
	}
}
