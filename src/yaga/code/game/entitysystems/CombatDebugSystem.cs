using yaga.code.engine;

namespace yaga.code.game.entitysystems
{
    /// <summary>
    /// The combat debug mode, on while its component is enabled; the debug item turns it on and off.
    /// </summary>
    public class CombatDebugSystem : YagaSystem
    {
    }
}
