/*
 * Options for a circular damager's radius: fixed, growing to a radius, or dynamic.
 */
using UnityEngine;
using yaga.code.utils;

namespace yaga.code.game.combat.datatypes
{
	public enum CircularDamagerStyle
	{
		FixedRadius,
		GrowToRadius,
		DynamicRadius,
	}
}
