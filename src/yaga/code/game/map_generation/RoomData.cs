using System;
using System.Collections.Generic;
using UnityEngine;

namespace yaga.code.game.map_generation {
	/// <summary>
	/// What the generator knows of a quest's room before its prefab loads: its id, how it links to
	/// the other rooms, its exits, size and layout grid. The room's position is its center.
	/// </summary>
	[Serializable]
	public class RoomData {
		public string RoomId;
		public string ParentQuestId;
		public string LinkParentId;
		public RoomLinkType LinkType;
		public List<RoomExitData> Exits;
		public Vector2 Size;
		public bool IsInterior;
		public bool KeepFloorClean;
		public MapGridData GridData;

		public Bounds GetRoomBounds(Vector2 position) {
			return MapGenHelpers.GetRoomBounds(position, Size);
		}
	}
}
