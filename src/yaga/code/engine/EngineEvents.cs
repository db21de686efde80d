namespace yaga.code.engine
{
    /// <summary>
    /// Names for UI event ids that the HUD managers read; each is the YagaEvents id of the same
    /// meaning.
    /// </summary>
    public static class EngineEvents
    {
        public const uint ResetCoinContainer = YagaEvents.ResetCoinsDisplay;
        public const uint HideIvanUI = YagaEvents.HideIvanUI;
        public const uint ShowIvanUI = YagaEvents.ShowIvanUI;
        public const uint UI_ShowGameplayUI = YagaEvents.ShowGameplayUI;
        public const uint UI_HideGameplayUI = YagaEvents.HideGameplayUI;
        public const uint UI_CoinsAndBodyParts = YagaEvents.CoinsAndBodyPartsUI;
        public const uint UI_UpdateLevelOfFoggedParticles = YagaEvents.UpdateLevelOfFoggedParticles;
    }
}
