namespace yaga.code.game
{
    /// <summary>
    /// Where the crafting components screen is: on a slot row, or inside the inventory table that
    /// fills the focused slot. Default means no slot has been focused yet.
    /// </summary>
    public enum ComponentSelectionState
    {
        ComponentSelectionStateDefault,
        ComponentSelectionStateSelectOreSlot,
        ComponentSelectionStateSelectEnhancementSlot,
        ComponentSelectionStateNavigateOresInventory,
        ComponentSelectionStateNavigateEnhancementsInventory
    }
}
