/*
 * Three-way condition on the hammer: must have it, must not have it, or doesn't matter.
 */
namespace yaga.code.game.combat.datatypes
{
	public enum HammerCondition
	{
		MustHaveIt,
		MustNotHaveIt,
		DoesntMatter
	}
}
