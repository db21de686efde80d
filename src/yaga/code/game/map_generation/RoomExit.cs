using UnityEngine;

namespace yaga.code.game.map_generation {
	/// <summary>
	/// Marks an exit of a room prefab: the wall it faces and its kind.
	/// </summary>
	public class RoomExit : MonoBehaviour {
		public Direction Direction;
		public ExitType Type;
	}
}
