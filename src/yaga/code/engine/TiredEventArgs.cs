/*
 * Event payload carrying a single float Duration for the tired state.
 */
namespace yaga.code.engine
{
	public class TiredEventArgs : YagaEventArgs
	{
		public float Duration;
	}
}
