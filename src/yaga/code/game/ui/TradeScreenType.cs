/*
 * Trade screen modes: a single gift at zero, multiple gifts, or a trade.
 */
namespace yaga.code.game.UI
{
    public enum TradeScreenType
    {
        InventoryScreenTypeSingleGift = 0,
        InventoryScreenTypeMultipleGift,
        InventoryScreenTypeTrade
    }
}
