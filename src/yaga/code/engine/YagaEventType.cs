namespace yaga.code.engine
{
    /// <summary>
    /// Event ids that the Stuhac scripts cast from this enum; each member is the YagaEvents id it
    /// names.
    /// </summary>
    public enum YagaEventType : uint
    {
        NPC_DEATH_START = YagaEvents.EntityKilled,
        OBSTACLE_BOUNDS_CHANGED = YagaEvents.UpdateGridForObject,
        ENEMY_SHIELD_HIT = YagaEvents.EnemyShieldHit,
        COMBAT_MOVE_ENDED = YagaEvents.CombatMoveEnded,
        COMBAT_MOVE_STARTED = YagaEvents.CombatMoveStarted,
        CHANGE_ANIMATION = YagaEvents.AnimationChanging,
        ANIMATION_EVENT = YagaEvents.AnimationEvent,
    }
}
