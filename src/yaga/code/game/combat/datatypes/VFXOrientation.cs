/*
 * How a visual effect is oriented: not at all, full circle, or left-right only.
 */
namespace yaga.code.game.combat.datatypes
{
	public enum VFXOrientation
	{
		None,
		Full360,
		LeftRight
	}
}
