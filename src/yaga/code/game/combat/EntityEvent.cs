using yaga.code.engine;

namespace yaga.code.game.combat
{
    /// <summary>
    /// Entity self-event ids that combat moves and rules cast from this enum; each member is the
    /// YagaEvents id it names.
    /// </summary>
    public enum EntityEvent : uint
    {
        CombatEncounter_Ended = YagaEvents.CombatEncounterCleared,
        Damage = YagaEvents.Hit,
        PushBack = YagaEvents.PushbackEvent,
        SuccessfulHit = YagaEvents.HasHitOther,
        Killed = YagaEvents.HasKilledOther,
        EnemyKilled = YagaEvents.HasKilledEnemy,
        CombatMove_Request = YagaEvents.CombatMoveRequested,
        Animation_Start = YagaEvents.PlayDefaultAnimation,
        CombatMove_Start_Recovery = YagaEvents.AnimationReachedRecoveryStart,
        Animation = YagaEvents.AnimationEvent,
    }
}
