using UnityEngine;

namespace yaga.code.game.map_generation {
	/// <summary>
	/// A road from a placed room's exit to the exit of the room hung off it, with both rooms'
	/// centers.
	/// </summary>
	public class SpawnedRoad {
		public Vector2 Start;
		public Vector2 End;
		public Vector2 StartRoomCenter;
		public Vector2 EndRoomCenter;
	}
}
