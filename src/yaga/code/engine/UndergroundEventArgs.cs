/*
 * Event payload carrying one boolean underground state, Enabled.
 */
namespace yaga.code.engine
{
	public class UndergroundEventArgs : YagaEventArgs
	{
		public bool Enabled;
	}
}
