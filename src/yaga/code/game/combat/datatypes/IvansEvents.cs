using yaga.code.engine;

namespace yaga.code.game.combat.datatypes
{
    /// <summary>
    /// Event ids about Ivan that damagers cast from this enum; each member is the YagaEvents id it
    /// names.
    /// </summary>
    public enum IvansEvents : uint
    {
        IvansShieldWasHit = YagaEvents.IvansShieldWasHit,
    }
}
