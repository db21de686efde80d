/// <summary>
/// What an inventory table lists. The menus step through the values by index to switch tabs, so
/// the order is fixed: each tab skips the indices it does not show.
/// </summary>
public enum InventoryMode
{
    InventoryModeAllGiftItems,
    InventoryModeAllItems,
    InventoryModeHammers,
    InventoryModeTools,
    InventoryModeMagicItems,
    InventoryModeTalismans,
    InventoryModeCrafting,
    InventoryModeEnhancement,
    InventoryModeOre,
    InventoryModeSalvageItems
}
