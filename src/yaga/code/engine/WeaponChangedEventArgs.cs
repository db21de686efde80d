/*
 * Event payload carrying the new Weapon for listeners.
 */
using yaga.code.game.user_data;

namespace yaga.code.engine
{
	public class WeaponChangedEventArgs : YagaEventArgs
	{
		public Weapon NewWeapon;
	}
}
