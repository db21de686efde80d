using System;

namespace yaga.code.game.map_generation {
	/// <summary>
	/// The distances and rates that shape a generated map, in world units.
	/// </summary>
	[Serializable]
	public class MapMetrics {
		public bool GenerateRoadPatches = true;
		public float RoadPatchesSpacing = 1f;
		public float RoadRandomness = 0.25f;
		public float RoadEdgeThickness = 1f;
		public float RoadWidth = 3f;

		/// <summary>
		/// The chance that a cell which may hold a border gets one.
		/// </summary>
		public float BorderFillRate = 0.5f;
		public bool ShowCollidingBlockers;

		/// <summary>
		/// The least free space kept around a room; roads between rooms are at least this long.
		/// </summary>
		public float RoomOverlapDistance = 4f;
		public float FloorPadding = 10f;
	}
}
