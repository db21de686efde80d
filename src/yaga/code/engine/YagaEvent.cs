/*
 * Several names here point at an id whose name differs, so a poster using one alias and a listener
 * using another still meet on the same uint value. For example, PlayerOutOfStamina is
 * TiredStarted.
 */
namespace yaga.code.engine
{
    /// <summary>
    /// Event-id names that buffs and dialogue actors write as YagaEvent.X; each is the YagaEvents id
    /// of the same meaning.
    /// </summary>
    public static class YagaEvent
    {
        public const uint MISC_LEVEL_LOADED = YagaEvents.LevelGenerationCompleted;
        public const uint EntityKilled = YagaEvents.EntityKilled;
        public const uint FrameFreeze = YagaEvents.FrameFreeze;
        /// <summary>
        /// This is the id for the start of the tired state. CharacterEvents.Tired carries the same
        /// value.
        /// </summary>
        public const uint PlayerOutOfStamina = YagaEvents.TiredStarted;
        public const uint IvanShieldWasHit = YagaEvents.IvansShieldWasHit;
        public const uint Stunned = YagaEvents.StunnedEvent;
        public const uint Pushback = YagaEvents.PushbackEvent;
        public const uint ParryEffect = YagaEvents.ParryEffect;
        /// <summary>
        /// CharacterEvents.Stagger and CharacterStatsComponent.Events.Stagger share this id, so a
        /// stagger posted under any of these names reaches listeners on this one.
        /// </summary>
        public const uint PlayerLostGuard = YagaEvents.StaggeredEvent;
        public const uint Hook_Released = YagaEvents.IvanHookReleased;
        public const uint CombatMoveEnded = YagaEvents.CombatMoveEnded;
        /// <summary>
        /// This is the id for a move starting, the same one YagaEventType.COMBAT_MOVE_STARTED uses.
        /// </summary>
        public const uint CombatMoveChanged = YagaEvents.CombatMoveStarted;
        public const uint AnimationEvent = YagaEvents.AnimationEvent;
        public const uint MANAGE_SHOP_PURCHASE_COPIES = YagaEvents.ShoppingSucceeded;
        public const uint MISC_SPAWN_VFX = YagaEvents.SpawnVFX;
    }
}
