/*
 * Pairs a cost identifier string with the sprite shown for it.
 */
using playground.code.ecs;
using UnityEngine;

namespace yaga.code.game.scriptable_objects.narrative
{
	[System.Serializable]
	public struct CostIcon
	{
		public string ID;
		public Sprite Icon;
	}
}
