using System;
using UnityEngine;

namespace yaga.code.game.map_generation {
	/// <summary>
	/// Marks an area of a room layout that the environment fills with its own assets when the
	/// room is instantiated.
	/// </summary>
	public class MapGridPlaceholder : MonoBehaviour {
		public MapGridPlaceholderData Data;
	}

	/// <summary>
	/// The area in room cells from the room's lower left corner, what fills it, and how it is
	/// split into tiles.
	/// </summary>
	[Serializable]
	public class MapGridPlaceholderData {
		public MapPlaceholderType Type;
		public MapPlaceholderSize Size;
		public int X;
		public int Y;
		public int Width;
		public int Height;
	}
}
