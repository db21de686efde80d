/*
 * Bukavac attack kinds: Spit as the zero default, and Jump.
 */
namespace yaga.code.game.enums
{
	public enum BukavacAttackTypes
	{
		Spit,
		Jump
	}
}
