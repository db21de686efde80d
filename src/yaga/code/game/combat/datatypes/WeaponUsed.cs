/*
 * Weapons that can be used: Undefined at zero, the named weapons as 1 to 5, then None, Any and
 * DevWeapon as 6 to 8.
 */
using UnityEngine;
using yaga.code.utils;

namespace yaga.code.game.combat.datatypes
{
	public enum WeaponUsed
	{
		WeaponUsedUndefined = 0,
		WeaponUsedBearpaw,
		WeaponUsedCartwheel,
		WeaponUsedChainedFork,
		WeaponUsedShovel,
		WeaponUsedSickle,
		None,
		Any,
		DevWeapon
	}
}
