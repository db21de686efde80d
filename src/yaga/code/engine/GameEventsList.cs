namespace yaga.code.engine
{
    /// <summary>
    /// Story event ids that the story manager casts from this enum; each member is the YagaEvents id
    /// it names.
    /// </summary>
    public enum GameEventsList : uint
    {
        PlayerDeath = YagaEvents.PlayerDied,
        Resurrected = YagaEvents.RevivePlayersOnNextGameplayStart,
        ChapterTransition = YagaEvents.ChapterTransition,
        EnergyChange = YagaEvents.EnergyChange,
    }
}
