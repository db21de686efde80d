using UnityEngine;

namespace yaga.code.game.map_generation {
	/// <summary>
	/// Debug drawing of the layout while it is generated.
	/// </summary>
	public static class MapGeneratorDebug {
		/// <summary>
		/// A short stroke out of the exit in the direction it faces.
		/// </summary>
		public static void DrawExit(MapGenRoomExit exit, Color color) {
			Vector2 position = MapGenHelpers.ComputeExitPosition(exit);
			Debug.DrawLine(position, position + MapGenHelpers.ToVector(exit.ExitData.Direction) * 2f, color);
		}

		/// <summary>
		/// The room's outline.
		/// </summary>
		public static void DrawRoomGizmos(SpawnedRoom room, Color color) {
			Rect rect = MapGenHelpers.GetRoomRect(room.Room, room.Position);
			Debug.DrawLine(new Vector2(rect.xMin, rect.yMin), new Vector2(rect.xMax, rect.yMin), color);
			Debug.DrawLine(new Vector2(rect.xMax, rect.yMin), new Vector2(rect.xMax, rect.yMax), color);
			Debug.DrawLine(new Vector2(rect.xMax, rect.yMax), new Vector2(rect.xMin, rect.yMax), color);
			Debug.DrawLine(new Vector2(rect.xMin, rect.yMax), new Vector2(rect.xMin, rect.yMin), color);
		}
	}
}
