/*
 * Weapon categories with fixed values: Undefined 0, Primary 1, Secondary 2.
 */
using playground.code.ecs;
using yaga.code.game.user_data;

namespace yaga.code.game.scriptableobjects.crafting
{
	public enum WeaponType
	{
		Undefined = 0,
		Primary = 1,
		Secondary = 2
	}
}
