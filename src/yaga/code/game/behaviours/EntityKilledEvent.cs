using yaga.code.engine;

namespace yaga.code.game.behaviours
{
    /// <summary>
    /// The id of the event posted when an entity is killed.
    /// </summary>
    public static class EntityKilledEvent
    {
        public const uint ID = YagaEvents.EntityKilled;
    }
}
