/*
 * Rarity tiers spaced ten apart from 0 to 40, so numeric order follows rarity.
 */
namespace yaga.code.game.content
{
	public enum Rarity
	{
		VeryCommon = 0,
		Common = 10,
		Uncommon = 20,
		Rare = 30,
		VeryRare = 40
	}
}
