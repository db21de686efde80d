namespace yaga.code.engine
{
    /// <summary>
    /// Event ids that player and boss scripts cast from this enum; each member is the YagaEvents id it
    /// names.
    /// </summary>
    public enum YagaEventId : uint
    {
        OnDeath = YagaEvents.EntityKilled,
        HammerReleased = YagaEvents.HammerReleased,
        HammerReturned = YagaEvents.HammerReturned,
        OnStaminaUse = YagaEvents.StaminaUsed,
        OnHit = YagaEvents.Hit,
        OnPoisioneEffectApply = YagaEvents.NewStatusEffect,
        OnIvanCombatMoveChanging = YagaEvents.CombatMoveRequested,
        OnRoomMapRequested = YagaEvents.EnlargeMinimap,
        ShowBossHealthBar = YagaEvents.ShowBossHealthBar,
        HammerChanged = YagaEvents.HammerChanged,
    }
}
