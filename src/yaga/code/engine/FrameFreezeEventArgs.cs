/*
 * Event payload giving the time scale and duration of a frame freeze.
 */
namespace yaga.code.engine
{
	public class FrameFreezeEventArgs : YagaEventArgs
	{
		public float TimeScale;
		public float Duration;
	}
}
