/*
 * Lists Koschei weapon kinds, None first, then mace, axe, shortsword and longsword, numbered from
 * zero.
 */
using UnityEngine;
using yaga.code.utils;
using FMODUnity;

namespace yaga.code.game.behaviours
{
	public enum KoscheiWeaponType
	{
		KoscheiWeaponTypeNone,
		KoscheiWeaponTypeMace,
		KoscheiWeaponTypeAxe,
		KoscheiWeaponTypeShortsword,
		KoscheiWeaponTypeLongsword
	}
}
