/*
 * Event payload carrying a single boolean Enabled flag for parrying.
 */
namespace yaga.code.engine
{
	public class ParryableEventArgs : YagaEventArgs
	{
		public bool Enabled;
	}
}
