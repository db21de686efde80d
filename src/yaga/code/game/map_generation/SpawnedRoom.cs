using UnityEngine;

namespace yaga.code.game.map_generation {
	/// <summary>
	/// A room placed on the map: where its center lies, its place on the critical path, the wall
	/// it was entered from, and the scene room once its quest is instantiated.
	/// </summary>
	public class SpawnedRoom {
		public RoomData Room;
		public Vector2 Position;
		public int CriticalPathIndex;
		public Direction Entrance;
		public YagaRoom YagaRoom;
	}
}
