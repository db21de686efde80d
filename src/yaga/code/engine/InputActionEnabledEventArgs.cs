/*
 * Event payload naming an input action and whether it is enabled.
 */
namespace yaga.code.engine
{
	public class InputActionEnabledEventArgs : YagaEventArgs
	{
		public string Action;
		public bool Enabled;
	}
}
