/*
 * Serializable death option kinds: Revive at zero, then Objective and Crossroad.
 */
using System;
using playground.code.ecs;
using yaga.code.game.user_data;

namespace yaga.code.game.scriptable_objects.narrative
{
	[System.Serializable]
	public enum DeathOptionType
	{
		Revive = 0,
		Objective,
		Crossroad
	}
}
