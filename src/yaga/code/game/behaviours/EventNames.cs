/*
 * Each constant equals the YagaEvents id it is set from, so a received id compared with
 * HIT_RESULTS matches the same value as HitEvent.ID or EventId.Entity_Hit.
 */
using yaga.code.engine;

namespace yaga.code.game.behaviours
{
    /// <summary>
    /// Event-id names that behaviours write as EventNames.X; each is the YagaEvents id of the same
    /// meaning.
    /// </summary>
    public static class EventNames
    {
        public const uint ON_GAMEPLAY_START = YagaEvents.GameplayStart;
        public const uint INTERACTED = YagaEvents.InteractedWith;
        public const uint TRANSITION_TO_ANOTHER_ROOM = YagaEvents.TransitionToAnotherRoom;
        public const uint THINK_OUT_LOUD = YagaEvents.ThinkOutLoud;
        public const uint HIT_RESULTS = YagaEvents.Hit;
        /// <summary>
        /// DESTROY_OBSTACLE and ON_OBSTACLE_DESTROYED are different ids: this one is Destroyed, the
        /// other is UpdateGridForObject.
        /// </summary>
        public const uint DESTROY_OBSTACLE = YagaEvents.Destroyed;
        public const uint ON_OBSTACLE_DESTROYED = YagaEvents.UpdateGridForObject;
        public const uint PLAY_ANIMATION = YagaEvents.AnimationChanging;
        public const uint ANIMATION_EVENT = YagaEvents.AnimationEvent;
        /// <summary>
        /// Its value is AwardXP, the same id as XPAwardEvent.ID.
        /// </summary>
        public const uint ON_FRY_REQUESTED = YagaEvents.AwardXP;
        public const uint SKAZKA_PATH_REMOVE_BARRIER = YagaEvents.SkazkaPathRemoveBarrier;
        public const uint PATHFINDER_TARGET_REACHED = YagaEvents.ReachedTarget;
    }
}
