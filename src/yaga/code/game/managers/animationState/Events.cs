using yaga.code.engine;

namespace yaga.code.game.managers.animationState
{
    /// <summary>
    /// Event-id names that character sounds and boss death moves read; each is the YagaEvents id of the same meaning.
    /// </summary>
    public static class Events
    {
        public const uint MESSAGE_HIT = YagaEvents.Hit;
        public const uint MESSAGE_TIMELINE_ANIMATION_EVENT = YagaEvents.AnimationEvent;
        public const uint MESSAGE_ENTITY_REACHED_DESTINATION = YagaEvents.ReachedTarget;
    }
}
