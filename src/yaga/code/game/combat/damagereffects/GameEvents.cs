using yaga.code.engine;

namespace yaga.code.game.combat.damagereffects
{
    /// <summary>
    /// Names for the entity event ids that damager effects post; each is the YagaEvents id of the
    /// same meaning.
    /// </summary>
    public static class GameEvents
    {
        public const uint Stunned = YagaEvents.StunnedEvent;
        public const uint Pushback = YagaEvents.PushbackEvent;
    }
}
