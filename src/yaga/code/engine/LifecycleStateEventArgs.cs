/*
 * Event payload naming a LifecycleState and whether it is enabled.
 */
using yaga.code.game.behaviours;

namespace yaga.code.engine
{
	public class LifecycleStateEventArgs : YagaEventArgs
	{
		public LifecycleState State;
		public bool Enabled;
	}
}
