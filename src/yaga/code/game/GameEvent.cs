using yaga.code.engine;

namespace yaga.code.game
{
    /// <summary>
    /// Names for event ids that the crafting menu posts; each is the YagaEvents id of the same meaning.
    /// </summary>
    public static class GameEvent
    {
        public const uint CancelCraftingMenu = YagaEvents.CraftingCancelled;
    }
}
