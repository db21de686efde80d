using System;
using System.Collections.Generic;
using yaga.code.game.content;

namespace yaga.code.game.map_generation {
	/// <summary>
	/// A quest template the generator can place: its tags pick it for a map section, and its rooms
	/// are laid out before the template itself loads.
	/// </summary>
	[Serializable]
	public class QuestData : YagaContent {
		public string QuestId;
		public List<RoomData> Rooms;
	}
}
