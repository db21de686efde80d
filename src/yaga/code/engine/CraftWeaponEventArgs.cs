/*
 * Event payload carrying the WeaponData of the weapon to craft.
 */
using yaga.code.game.user_data.data;

namespace yaga.code.engine
{
	public class CraftWeaponEventArgs : YagaEventArgs
	{
		public WeaponData Weapon;
	}
}
