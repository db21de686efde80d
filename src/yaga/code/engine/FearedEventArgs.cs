/*
 * Event payload with a duration, the affected entity and an Enabled flag.
 */
namespace yaga.code.engine
{
	public class FearedEventArgs : YagaEventArgs
	{
		public float Duration;
		public Entity Entity;
		public bool Enabled;
	}
}
