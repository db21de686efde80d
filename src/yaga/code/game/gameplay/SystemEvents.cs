using yaga.code.engine;

namespace yaga.code.game.gameplay
{
    /// <summary>
    /// Names for system event ids that the game state and level runtime use; each is the YagaEvents id
    /// of the same meaning.
    /// </summary>
    public static class SystemEvents
    {
        public const uint LevelGenerationCompleted = YagaEvents.LevelGenerationCompleted;
        public const uint ChangingRoomsEvent = YagaEvents.TransitionToAnotherRoom;
        public const uint ShowUIRequest = YagaEvents.ShowIvanUI;
        public const uint ItemInventoryStateChanged = YagaEvents.UpdateItemsUIDisplay;
    }
}
