using UnityEngine;

namespace yaga.code.game.map_generation {
	/// <summary>
	/// Holds the reward and its effect that combat rooms are set up with.
	/// </summary>
	public class CombatRoomRewardUtility : MonoBehaviour {
		public GameObject RoomRewardVFX;
		public GameObject RoomReward;
	}
}
