using yaga.code.engine;

namespace yaga.code.game.narrative
{
    /// <summary>
    /// Holds GameEvents.GameEvent, the event ids that the story debug view reads.
    /// </summary>
    public class GameEvents
    {
        /// <summary>
        /// Each member is the YagaEvents id it names.
        /// </summary>
        public enum GameEvent : uint
        {
            ActorSpawned = YagaEvents.EntitySpawned,
        }
    }
}
