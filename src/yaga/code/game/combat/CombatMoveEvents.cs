using yaga.code.engine;

namespace yaga.code.game.combat
{
    /// <summary>
    /// Names for combat move event ids that buffs read; each is the YagaEvents id of the same meaning.
    /// </summary>
    public static class CombatMoveEvents
    {
        public const uint CM_STARTED = YagaEvents.CombatMoveStarted;
    }
}
