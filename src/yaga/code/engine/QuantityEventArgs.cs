/*
 * Event payload carrying a single float Amount as a generic quantity.
 */
namespace yaga.code.engine
{
	public class QuantityEventArgs : YagaEventArgs
	{
		public float Amount;
	}
}
