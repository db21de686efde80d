/*
 * Event payload carrying a single float Duration for invisibility.
 */
namespace yaga.code.engine
{
	public class InvisibilityEventArgs : YagaEventArgs
	{
		public float Duration;
	}
}
