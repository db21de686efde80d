using UnityEngine;

namespace yaga.code.game.map_generation {
	/// <summary>
	/// The layout of a room prefab: its size and the grid of its cells, with cell 0, 0 at the
	/// room's lower left corner.
	/// </summary>
	public class RoomLayout : MonoBehaviour {
		public MapGridData LayoutGrid;
		public Vector2 Size;
	}
}
