namespace yaga.code.engine.events_enum
{
    /// <summary>
    /// Event-id names that behaviours write as yaga.code.engine.events_enum.Events.X; each is the
    /// YagaEvents id of the same meaning.
    /// </summary>
    public static class Events
    {
        public const uint ENTITY_OBSTACLE_SIZE_UPDATE = YagaEvents.UpdateGridForObject;
        public const uint BAD_LUCK_DAMAGE = YagaEvents.BadLuckVFXPeak;
        public const uint ENTITY_ANIMATION_EVENT = YagaEvents.AnimationEvent;
        public const uint ENTITY_QUEUE_ANIMATION = YagaEvents.QueueAnimation;
    }
}
