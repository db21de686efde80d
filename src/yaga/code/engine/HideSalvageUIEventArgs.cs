/*
 * Event payload for hiding the salvage UI; CanceledByUser defaults to false.
 */
namespace yaga.code.engine
{
	public class HideSalvageUIEventArgs : YagaEventArgs
	{
		public bool CanceledByUser = false;
	}
}
