namespace yaga.code.engine.ui.menus
{
    /// <summary>
    /// Event-id names that the minimap reads; each is the YagaEvents id of the same meaning.
    /// </summary>
    public static class Events
    {
        public const uint OnNewPlayerSpawned = YagaEvents.NewPlayerSpawned;
        public const uint StartTransitionToNewScene = YagaEvents.StartTransitionToNewScene;
        public const uint GenerateMinimap = YagaEvents.GenerateMinimap;
        public const uint EnlargeMinimap = YagaEvents.EnlargeMinimap;
        public const uint ShowMinimap = YagaEvents.ShowMinimap;
        public const uint HideMinimap = YagaEvents.HideMinimap;
    }
}
