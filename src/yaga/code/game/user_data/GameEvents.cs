using yaga.code.engine;

namespace yaga.code.game.user_data
{
    /// <summary>
    /// Holds the event ids that the inventory posts, grouped as GameEvents.GameActionsEvents and
    /// GameEvents.UIEvents.
    /// </summary>
    public class GameEvents
    {
        /// <summary>
        /// Each member is the YagaEvents id it names.
        /// </summary>
        public enum GameActionsEvents : uint
        {
            ToolEquiped = YagaEvents.SecondaryWeaponChanged,
            WeaponEquipped = YagaEvents.HammerChanged,
            MagicItemEquipped = YagaEvents.MagicItemChanged,
            InventoryUpdated = YagaEvents.UpdateItemsUIDisplay,
        }

        /// <summary>
        /// Each member is the YagaEvents id it names.
        /// </summary>
        public enum UIEvents : uint
        {
            InventoryUpdated = YagaEvents.InventoryChanged,
        }
    }
}
