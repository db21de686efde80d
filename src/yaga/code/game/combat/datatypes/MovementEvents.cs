using yaga.code.engine;

namespace yaga.code.game.combat.datatypes
{
    /// <summary>
    /// Movement event ids that damagers cast from this enum; each member is the YagaEvents id it names.
    /// </summary>
    public enum MovementEvents : uint
    {
        MovementEnd = YagaEvents.MovementEnded,
    }
}
