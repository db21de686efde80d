/*
 * Whether a speed value overrides the current one or adds to it, Overrides being zero.
 */
using UnityEngine;
using yaga.code.game.entity_systems;
using yaga.code.game.user_data;
using yaga.code.utils;

namespace yaga.code.game.components
{
	public enum SpeedUsage
	{
		Overrides = 0,
		Additive
	}
}
