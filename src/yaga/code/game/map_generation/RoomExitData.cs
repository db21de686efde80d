using System;
using UnityEngine;

namespace yaga.code.game.map_generation {
	/// <summary>
	/// One exit of a room: the wall it faces, its kind and its offset from the room center.
	/// </summary>
	[Serializable]
	public class RoomExitData {
		/// <summary>
		/// Stands in for the parent exit of a room that hangs off nothing: no direction, at the
		/// origin.
		/// </summary>
		public static readonly RoomExitData NullExit = new RoomExitData();

		public Direction Direction;
		public ExitType Type;
		public Vector3 Offset;
	}
}
