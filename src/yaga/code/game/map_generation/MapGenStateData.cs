using System.Collections.Generic;
using UnityEngine;

namespace yaga.code.game.map_generation {
	/// <summary>
	/// Everything the map generation commands build up, shared from one command to the next.
	/// </summary>
	public class MapGenStateData {
		/// <summary>
		/// The border commands spread markers 9 cells out from the walkable ground, so the map
		/// keeps this much room around every placed room.
		/// </summary>
		private const float BorderMargin = 10f;

		/// <summary>
		/// Covers every room with its margin; the grid is laid over it.
		/// </summary>
		public Bounds mapBoundingBox;

		/// <summary>
		/// Covers the rooms that are not isolated; zero size until one is placed.
		/// </summary>
		public Bounds mapCameraRegionBounds;

		public List<SpawnedRoom> spawnedRooms = new List<SpawnedRoom>();
		public Dictionary<string, SpawnedRoom> spawnedRoomsById = new Dictionary<string, SpawnedRoom>();
		public List<SpawnedRoad> spawnedRoads = new List<SpawnedRoad>();
		public List<QuestData> spawnedQuests = new List<QuestData>();
		public List<MapGenRoomExit> availableExits = new List<MapGenRoomExit>();
		public MapGridData grid;
		public MapMetrics metrics;

		public int currentCriticalPathIndex;
		public int currentIsolatedRoomIndex;
		public int isolatedRoomsCount;

		/// <summary>
		/// The layout's own random source, seeded from the engine's when generation starts.
		/// </summary>
		public System.Random random;

		public void AddSpawnedRoom(SpawnedRoom room, RoomPlacementMode placementMode) {
			spawnedRooms.Add(room);
			spawnedRoomsById[room.Room.RoomId] = room;

			var bounds = room.Room.GetRoomBounds(room.Position);
			if (placementMode == RoomPlacementMode.Isolated) {
				currentIsolatedRoomIndex++;
			}
			else {
				Encapsulate(ref mapCameraRegionBounds, bounds);
			}

			bounds.Expand(new Vector3(BorderMargin * 2f, BorderMargin * 2f, 0f));
			Encapsulate(ref mapBoundingBox, bounds);
		}

		public void AddSpawnedRoad(SpawnedRoad road) {
			spawnedRoads.Add(road);
		}

		private static void Encapsulate(ref Bounds target, Bounds bounds) {
			if (target.size == Vector3.zero) {
				target = bounds;
			}
			else {
				target.Encapsulate(bounds);
			}
		}
	}
}
