/*
 * Names the kill-or-spare choice, with NotTaken as the zero default, and the Bukavac's land,
 * attack and jump states.
 */
using UnityEngine;
using yaga.code.utils;

namespace yaga.code.game.behaviours
{
	public enum BukavacChoice
	{
		NotTaken = 0,
		Kill,
		Spare
	}

	internal enum BukavacState
	{
		BukavacStateLand,
		BukavacStateAttack,
		BukavacStateJump
	}
}
