/*
 * Event payload carrying the integer count of coins picked up.
 */
namespace yaga.code.engine
{
	public class CoinsPickedUPEventArgs : YagaEventArgs
	{
		public int CoinsPickedUp;
	}
}
