using yaga.code.engine;

namespace yaga.code.game.behaviours
{
    /// <summary>
    /// Input event ids that interaction prompts post for their touch sensor; each member is the
    /// YagaEvents id it names.
    /// </summary>
    public enum CommonInputEvents : uint
    {
        Button = YagaEvents.TouchSensorEnter,
        ButtonUp = YagaEvents.TouchSensorExit,
    }
}
