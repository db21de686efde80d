using yaga.code.engine;

namespace yaga.code.game.behaviours
{
    /// <summary>
    /// The id of the request that awards XP.
    /// </summary>
    public static class XPAwardEvent
    {
        public const uint ID = YagaEvents.AwardXP;
    }
}
