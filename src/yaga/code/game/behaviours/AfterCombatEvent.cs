using yaga.code.engine;

namespace yaga.code.game.behaviours
{
    /// <summary>
    /// The id of the event that a combat encounter posts on its own entity when it ends.
    /// </summary>
    public static class AfterCombatEvent
    {
        public const uint ID = YagaEvents.CombatEncounterCleared;
    }
}
