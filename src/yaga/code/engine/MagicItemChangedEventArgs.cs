/*
 * Event payload carrying the id of the changed magic item.
 */
namespace yaga.code.engine
{
	public class MagicItemChangedEventArgs : YagaEventArgs
	{
		public string MagicItemId;
	}
}
