/*
 * Event payload carrying a single float Duration for the charge.
 */
namespace yaga.code.engine
{
	public class ChargedEventArgs : YagaEventArgs
	{
		public float Duration;
	}
}
