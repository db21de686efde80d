using yaga.code.engine;

namespace yaga.code.game.combat.moves
{
    /// <summary>
    /// Entity event ids that the Nightingale moves cast from this enum; each member is the YagaEvents
    /// id it names.
    /// </summary>
    public enum Engine : uint
    {
        MovementChanged = YagaEvents.PositionChanged,
    }
}
