using yaga.code.engine;

namespace yaga.code.game.behaviours
{
    /// <summary>
    /// The id of the request that disables an entity's input.
    /// </summary>
    public static class EntityDisableInputEvent
    {
        public const uint ID = YagaEvents.InputDisabled;
    }
}
