using yaga.code.engine;

namespace yaga.code.game.combat.moves
{
    /// <summary>
    /// Combat event ids that combat moves cast from this enum; each member is the YagaEvents id it
    /// names.
    /// </summary>
    public enum CombatEvent : uint
    {
        AttackResult = YagaEvents.AttackResult,
        Aiming = YagaEvents.Targeted,
        HighlightTarget = YagaEvents.Targeted,
    }
}
