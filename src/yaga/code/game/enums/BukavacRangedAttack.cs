/*
 * Ranged attack patterns for the Bukavac: normal, random, or all directions.
 */
using System;

namespace yaga.code.game.enums
{
	public enum BukavacRangedAttack
	{
		Normal,
		Random,
		AllDirections
	}
}
