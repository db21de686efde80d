namespace yaga.code.engine
{
    /// <summary>
    /// Holds GlobalGameEvents.Identifier, the event-id names that the entity systems read.
    /// </summary>
    public class GlobalGameEvents
    {
        /// <summary>
        /// Each name is the YagaEvents id of the same meaning.
        /// </summary>
        public static class Identifier
        {
            public const uint NewPlayerSpawned = YagaEvents.NewPlayerSpawned;
            public const uint EntityDied = YagaEvents.EntityKilled;
            public const uint EntityHealthChanged = YagaEvents.EntityDamaged;
            public const uint UISoundEvent = YagaEvents.PlayUISound;
        }
    }
}
