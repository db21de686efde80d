/*
 * Input that triggers a dash: on release, on double tap, or on parry.
 */
using UnityEngine;
using yaga.code.utils;

namespace yaga.code.game.combat.moves
{
	public enum DashInputType
	{
		DashInputTypeOnRelease,
		DashInputTypeOnDoubleTap,
		DashInputTypeOnParry
	}
}
