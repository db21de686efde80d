/*
 * Event payload with the receiving entity id, item id and source entity id.
 */
namespace yaga.code.engine
{
	public class ItemReceivedEventArgs : YagaEventArgs
	{
		public int EntityId;
		public string ItemId;
		public int SourceEntityId;
	}
}
