namespace yaga.code.engine
{
    /// <summary>
    /// Entity event ids that dialogue sequencer commands cast from this enum; each member is the
    /// YagaEvents id it names.
    /// </summary>
    public enum YagaEntityEvent : uint
    {
        CoinsChanged = YagaEvents.CoinsChanged,
        BodyPartsChanged = YagaEvents.BodyPartsChanged,
        CombatMoveEnded = YagaEvents.CombatMoveEnded,
    }
}
