/*
 * Pairs the weapon used by one combat move instance with its attack values.
 */
using UnityEngine;

namespace yaga.code.game.combat.datatypes
{
	public struct CombatMoveInstanceData
	{
		public yaga.code.game.user_data.Weapon weapon;
		public AttackValues attackValues;
	}
}
