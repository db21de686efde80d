/*
 * Event payload with the item id, source position, and source and destination entity ids.
 */
using UnityEngine;

namespace yaga.code.engine
{
	public class ItemGiftedEventArgs : YagaEventArgs
	{
		public string ItemId;
		public Vector2 Source;
		public int SourceEntityId;
		public int DestinationEntityId;
	}
}
