/*
 * Event payload; CanceledByUser stays false unless the sender sets it.
 */
namespace yaga.code.engine
{
	public class GiftProcessClosedEventArgs : YagaEventArgs
	{
		public bool CanceledByUser = false;
	}
}
