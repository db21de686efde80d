/*
 * Event payload carrying one boolean switch state, On.
 */
namespace yaga.code.engine
{
	public class SwitchEventArgs : YagaEventArgs
	{
		public bool On;
	}
}
