/*
 * Event payload carrying collider bounds, as posted by AddPathfindingBlocker.
 */
using UnityEngine;

namespace yaga.code.engine
{
	public class ObstacleColliderBoundsEventArgs : YagaEventArgs
	{
		public Bounds ColliderBounds;
	}
}
