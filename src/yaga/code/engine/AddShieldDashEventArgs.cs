/*
 * Event payload carrying a single ShieldDashEnabled flag.
 */
namespace yaga.code.engine
{
	public class AddShieldDashEventArgs : YagaEventArgs
	{
		public bool ShieldDashEnabled;
	}
}
