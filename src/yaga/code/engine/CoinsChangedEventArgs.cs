/*
 * Event payload carrying an integer change in coins, CoinsDelta.
 */
namespace yaga.code.engine
{
	public class CoinsChangedEventArgs : YagaEventArgs
	{
		public int CoinsDelta;
	}
}
