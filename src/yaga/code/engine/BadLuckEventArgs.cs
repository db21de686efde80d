/*
 * Event payload for bad luck: target entity and stats, luck intensity, and triggering weapon type
 * and id. The id defaults to empty and the break ratio to 0.75.
 */
using System;
using yaga.code.game.behaviours;
using yaga.code.game.user_data;
using yaga.code.game.scriptableobjects.crafting;

namespace yaga.code.engine
{
	public class BadLuckEventArgs : YagaEventArgs
	{
		public Entity Target;
		public CharacterStats TargetStats;
		public int LuckIntensity;
		public WeaponType TriggeringWeapon;
		public string weaponUniqueId = String.Empty;
		public float InitialBreakWeaponRatio = 0.75f;
	}
}
