using yaga.code.engine;

namespace yaga.code.game.behaviours
{
    /// <summary>
    /// Names for character state event ids that buffs post; each is the YagaEvents id of the same
    /// meaning.
    /// </summary>
    public static class CharacterStateEvents
    {
        public const uint ENABLE_DEFLECTION = YagaEvents.StartDeflecting;
        public const uint DISABLE_DEFLECTION = YagaEvents.EndDeflecting;
    }
}
