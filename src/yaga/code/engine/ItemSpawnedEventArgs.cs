/*
 * Event payload with the item id, spawn position, direction and animation name.
 */
using UnityEngine;

namespace yaga.code.engine
{
	public class ItemSpawnedEventArgs : YagaEventArgs
	{
		public string ItemId;
		public Vector2 Position;
		public Vector2 Direction;
		public string Animation;
	}
}
