namespace yaga.code.engine
{
    /// <summary>
    /// Event ids that interaction, sound and hammer scripts cast from this enum; each member is the
    /// YagaEvents id it names.
    /// </summary>
    public enum CommonEventTypes : uint
    {
        Killed = YagaEvents.EntityKilled,
        InteractedWith = YagaEvents.InteractedWith,
        SensorTriggered = YagaEvents.SensorEnter,
        SensorLeft = YagaEvents.SensorExit,
        ThinkOutLoud = YagaEvents.ThinkOutLoud,
        HammerReturned = YagaEvents.HammerReturned,
        IvanHammerEvent = YagaEvents.WeaponDestroyedByLikho,
        PauseSound = YagaEvents.PauseSound,
        UnpauseSound = YagaEvents.UnpauseSound,
    }
}
