using yaga.code.engine;

namespace yaga.code.game.behaviours
{
    /// <summary>
    /// Event ids that interaction prompts cast from this enum; each member is the YagaEvents id it
    /// names.
    /// </summary>
    public enum ComplexExposedEvents : uint
    {
        InteractionPromptShown = YagaEvents.InteractionPromptShown,
    }
}
