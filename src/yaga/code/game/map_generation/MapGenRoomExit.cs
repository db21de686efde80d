using System.Collections.Generic;

namespace yaga.code.game.map_generation {
	/// <summary>
	/// A free exit of a placed room that a later room can hang off: the ids of the rooms on the
	/// way to it, its critical path index and the section it belongs to.
	/// </summary>
	public class MapGenRoomExit {
		public RoomExitData ExitData;
		public SpawnedRoom ParentRoom;
		public HashSet<string> RootRoomsIds;
		public int CriticalPathIndex;
		public string sectionId;
	}
}
