using UnityEngine;

namespace yaga.code.game.map_generation {
	/// <summary>
	/// The root of a quest template; its rooms are the YagaRoom objects below it.
	/// </summary>
	public class YagaQuest : MonoBehaviour {
		/// <summary>
		/// A room's id on the map: the quest id and the room's name, which are both unique, so
		/// the generator's room data and the instantiated rooms meet on it.
		/// </summary>
		public string ComputeRoomId(string questId, YagaRoom room) {
			return questId + "." + room.name;
		}
	}
}
