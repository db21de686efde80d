/*
 * Event payload carrying the 2D position of the picked-up item.
 */
using UnityEngine;

namespace yaga.code.engine
{
	public class ItemPickedUpEventArgs : YagaEventArgs
	{
		public Vector2 PickedItemPosition;
	}
}
