using yaga.code.engine;

namespace yaga.code.game.combat.datatypes
{
    /// <summary>
    /// Entity event ids that combat move scripts cast from this enum; each member is the YagaEvents id
    /// it names.
    /// </summary>
    public enum CoreEvents : uint
    {
        ChangeAnimation = YagaEvents.AnimationChanging,
    }
}
