/*
 * Event payload carrying a single float Duration for the charm stack.
 */
namespace yaga.code.engine
{
	public class PresentCharmStackEventArgs : YagaEventArgs
	{
		public float Duration;
	}
}
