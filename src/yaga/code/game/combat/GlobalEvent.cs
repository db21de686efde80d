using yaga.code.engine;

namespace yaga.code.game.combat
{
    /// <summary>
    /// Bus event ids that combat encounters, moves and rules cast from this enum; each member is the
    /// YagaEvents id it names.
    /// </summary>
    public enum GlobalEvent : uint
    {
        Entity_Killed = YagaEvents.EntityKilled,
        Combat_End = YagaEvents.CombatEncounterCleared,
        Combat_Start = YagaEvents.CombatEncounterStarted,
        TriggerCooldown = YagaEvents.TriggerCooldown,
        Entity_Damaged = YagaEvents.EntityDamaged,
        FrameFreeze = YagaEvents.FrameFreeze,
    }
}
