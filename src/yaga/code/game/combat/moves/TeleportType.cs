/*
 * Teleport target choice: the closest weapon or the furthest one.
 */
using UnityEngine;
using yaga.code.utils;

namespace yaga.code.game.combat.moves
{
	public enum TeleportType
	{
		TeleportTypeClosestWeapon,
		TeleportTypeFurthestWeapon
	}
}
