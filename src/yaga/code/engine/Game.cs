namespace yaga.code.engine
{
    /// <summary>
    /// Holds Game.Events, the event-id names that some behaviours write with this prefix.
    /// </summary>
    public class Game
    {
        /// <summary>
        /// Each name is the YagaEvents id of the same meaning.
        /// </summary>
        public static class Events
        {
            public const uint InteractionReceived = YagaEvents.InteractedWith;
            public const uint ItemReceived = YagaEvents.ItemReceived;
            public const uint EntityAnimPost = YagaEvents.AnimationChanging;
            public const uint AnimationChanged = YagaEvents.AnimationEvent;
            public const uint MenuCraftingUIRequested = YagaEvents.AddMenu;
            public const uint ShowBossHealthBar = YagaEvents.ShowBossHealthBar;
        }
    }
}
