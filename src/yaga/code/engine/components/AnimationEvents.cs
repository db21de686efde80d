namespace yaga.code.engine.components
{
    /// <summary>
    /// Animation event ids that UI animations cast from this enum; each member is the YagaEvents id
    /// it names.
    /// </summary>
    public enum AnimationEvents : uint
    {
        AnimationChanged = YagaEvents.AnimationChanging,
        AnimationEventTriggered = YagaEvents.AnimationEvent,
    }
}
