/*
 * Several names here share one id, such as three for SensorEnter and three for AnimationEvent;
 * they are equal values, so a switch over a received id can list only one of each group as a case
 * label.
 */
using yaga.code.engine;

namespace yaga.code.game.behaviours
{
    /// <summary>
    /// Event-id names that behaviours write as Events.X; each is the YagaEvents id of the same
    /// meaning.
    /// </summary>
    public static class Events
    {
        public const uint INTERACTED_WITH = YagaEvents.InteractedWith;
        public const uint Interacted = YagaEvents.InteractedWith;
        public const uint SensorEnter = YagaEvents.SensorEnter;
        public const uint YAGASENSE_PLAYER_APPROACH = YagaEvents.SensorEnter;
        public const uint ENTITY_ENEMY_VISUAL_DETECTED = YagaEvents.SensorEnter;
        public const uint YAGASENSE_PLAYER_LEFT = YagaEvents.SensorExit;
        public const uint YAGASENSE_THOUGHT_OUT_LOUD = YagaEvents.ThinkOutLoud;
        public const uint SWITCH_TOGGLED = YagaEvents.SwitchToggled;
        public const uint MESSAGE_TRESURE_DIGGED = YagaEvents.TresureDigged;
        public const uint ENTITY_DIED = YagaEvents.EntityKilled;
        /// <summary>
        /// ENTITY_TELEPORT carries PositionChanged, the value that
        /// EventIds.Movement.MOVEMENT_CHANGED also holds.
        /// </summary>
        public const uint ENTITY_TELEPORT = YagaEvents.PositionChanged;
        /// <summary>
        /// This is SpawnPointActivated, a different id from EventType.PlayerSpawned, which is
        /// NewPlayerSpawned.
        /// </summary>
        public const uint PLAYER_ENTITY_SPAWNED = YagaEvents.SpawnPointActivated;
        /// <summary>
        /// SWITCH_HIT is the plain Hit id, equal to HitEvent.ID.
        /// </summary>
        public const uint SWITCH_HIT = YagaEvents.Hit;
        public const uint ENTITY_CHANGE_ANIMATION = YagaEvents.AnimationChanging;
        public const uint AnimationChange = YagaEvents.AnimationChanging;
        public const uint ENTITY_ANIMATION_EVENT = YagaEvents.AnimationEvent;
        public const uint Animation = YagaEvents.AnimationEvent;
        public const uint MESSAGE_TIMELINE_ANIMATION_EVENT = YagaEvents.AnimationEvent;
        public const uint ItemSpawned = YagaEvents.ItemSpawned;
        public const uint ItemGifted = YagaEvents.ItemGift;
    }
}
