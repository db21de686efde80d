using System.Collections.Generic;
using UnityEngine;

namespace yaga.code.game.map_generation {
	/// <summary>
	/// Room and exit geometry for the layout commands. A room's position is its center, and an
	/// exit's offset is measured from it.
	/// </summary>
	public static class MapGenHelpers {
		public static Direction Invert(Direction direction) {
			switch (direction) {
				case Direction.North: return Direction.South;
				case Direction.East: return Direction.West;
				case Direction.South: return Direction.North;
				case Direction.West: return Direction.East;
			}

			return Direction.None;
		}

		public static Vector2 ToVector(Direction direction) {
			switch (direction) {
				case Direction.North: return Vector2.up;
				case Direction.East: return Vector2.right;
				case Direction.South: return Vector2.down;
				case Direction.West: return Vector2.left;
			}

			return Vector2.zero;
		}

		public static Bounds GetRoomBounds(Vector2 position, Vector2 size) {
			return new Bounds(position, size);
		}

		/// <summary>
		/// The room's rectangle, grown by margin on every side.
		/// </summary>
		public static Rect GetRoomRect(RoomData room, Vector2 position, float margin = 0f) {
			Vector2 size = room.Size + Vector2.one * margin * 2f;
			return new Rect(position - size * 0.5f, size);
		}

		/// <summary>
		/// A position for the room with its entrance facing the exit across a road: the road runs
		/// out of the exit between one and two overlap distances (plus a cell), and may drift
		/// sideways up to half that distance. The room's corner is snapped to whole cells so its
		/// layout grid lines up with the map grid.
		/// </summary>
		public static Vector2 GetRandomizedRoomPosition(RoomData room, MapGenRoomExit exit, MapGenStateData state) {
			float distance = state.metrics.RoomOverlapDistance;
			Direction exitDirection = exit.ExitData.Direction;
			Vector2 forward = ToVector(exitDirection);
			Vector2 side = new Vector2(-forward.y, forward.x);

			float roadLength = distance + 1f + (float) state.random.NextDouble() * distance;
			float drift = ((float) state.random.NextDouble() - 0.5f) * distance;
			Vector2 entrancePos = ComputeExitPosition(exit) + forward * roadLength + side * drift;

			Vector2 position = entrancePos - ComputeExitOffset(room, Invert(exitDirection));
			Vector2 corner = position - room.Size * 0.5f;
			return new Vector2(Mathf.Round(corner.x), Mathf.Round(corner.y)) + room.Size * 0.5f;
		}

		/// <summary>
		/// Fisher-Yates shuffle on the state's random source.
		/// </summary>
		public static void ShuffleList<T>(List<T> list, MapGenStateData state) {
			for (int i = list.Count - 1; i > 0; i--) {
				int j = state.random.Next(i + 1);
				T swap = list[i];
				list[i] = list[j];
				list[j] = swap;
			}
		}

		/// <summary>
		/// The exit's world position; an exit with no room is at its offset from the origin.
		/// </summary>
		public static Vector2 ComputeExitPosition(MapGenRoomExit exit) {
			Vector2 roomPos = exit.ParentRoom != null ? exit.ParentRoom.Position : Vector2.zero;
			return roomPos + (Vector2) exit.ExitData.Offset;
		}

		/// <summary>
		/// The offset of the room's entrance in the given direction: its first exit facing that
		/// way that is not a critical exit, or the center when it has none.
		/// </summary>
		public static Vector2 ComputeExitOffset(RoomData room, Direction direction) {
			foreach (var exit in room.Exits) {
				if (exit.Direction == direction && exit.Type != ExitType.CriticalExit) {
					return exit.Offset;
				}
			}

			return Vector2.zero;
		}
	}
}
