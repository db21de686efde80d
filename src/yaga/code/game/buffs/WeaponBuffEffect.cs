using UnityEngine;
using yaga.code.engine;
using yaga.code.game.scriptableobjects.crafting;
using yaga.code.game.utils;
using yaga.code.game.scriptableobjects.crafting.upgrades;

namespace yaga.code.game.buffs
{
	/*
	 * A base class for buffs that are triggered by a weapons' present state.
	 * Has an extra variable: WeaponType - to keep reference to the target weapon
	 */
	abstract class WeaponBuffEffect : BuffEffect
	{
		/// <summary>
		/// Set from code, not the inspector, because it is hidden.
		/// </summary>
		[HideInInspector] public WeaponType WeaponType;
	}
}
