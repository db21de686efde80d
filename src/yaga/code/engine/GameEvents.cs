namespace yaga.code.engine
{
    /// <summary>
    /// Event ids that the dialogue commands and UI scripts cast from this enum; each member is the
    /// YagaEvents id it names.
    /// </summary>
    public enum GameEvents : uint
    {
        NewPlayerSpawned = YagaEvents.NewPlayerSpawned,
        CombatMoveEnded = YagaEvents.CombatMoveEnded,
        AnimationEvent = YagaEvents.AnimationEvent,
        ReputationChanged = YagaEvents.ReputationChanged,
        PlayerReputationChanged = YagaEvents.ReputationChanged,
        DominatePersonalityChanged = YagaEvents.PresentCharmStack,
        BlinkBadLuckIndicator = YagaEvents.BadLuckChanged,
        OpenSalvageUIRequest = YagaEvents.OpenSalvageUI,
        HideSalvageUIRequest = YagaEvents.HideSalvageUI,
        ItemReceived = YagaEvents.ItemReceived,
        OpenGiftUiRequest = YagaEvents.GiftProcessStarted,
        HideGiftUiRequest = YagaEvents.GiftProcessCanceled,
    }
}
