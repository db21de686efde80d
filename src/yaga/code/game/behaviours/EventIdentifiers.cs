using yaga.code.engine;

namespace yaga.code.game.behaviours
{
    /// <summary>
    /// Event-id names that character stats, chests and sensors use; each is the YagaEvents id of the
    /// same meaning.
    /// </summary>
    public static class EventIdentifiers
    {
        public const uint StatDeathEvent = YagaEvents.EntityKilled;
        public const uint StatKilledEvent = YagaEvents.Hit;
        public const uint StatEnemyKilledEvent = YagaEvents.EntityKilled;
        public const uint EnterSensorEvent = YagaEvents.SensorEnter;
        public const uint ExitSensorEvent = YagaEvents.SensorExit;
        public const uint StatStaminaUsedEvent = YagaEvents.StaminaUsed;
        public const uint AnimationStringEvent = YagaEvents.AnimationEvent;
        public const uint AnimationQueueAddEvent = YagaEvents.QueueAnimation;
        public const uint StatHealthRegeneratedEvent = YagaEvents.EntityHealthRegeneration;
        public const uint StatXPEvent = YagaEvents.PresentXPDisplay;
        public const uint StatBadLuckEvent = YagaEvents.BadLuckChanged;
    }
}
