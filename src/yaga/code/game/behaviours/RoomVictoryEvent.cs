using yaga.code.engine;

namespace yaga.code.game.behaviours
{
    /// <summary>
    /// The id of the event posted when the room's fight is won.
    /// </summary>
    public static class RoomVictoryEvent
    {
        public const uint ID = YagaEvents.CombatEncounterCleared;
    }
}
