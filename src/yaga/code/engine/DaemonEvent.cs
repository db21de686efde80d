namespace yaga.code.engine
{
    /// <summary>
    /// Event ids that dialogue sequencer commands cast from this enum; each member is the YagaEvents
    /// id it names.
    /// </summary>
    public enum DaemonEvent : uint
    {
        TransitionToNextRoomEvent = YagaEvents.TransitionToAnotherRoom,
        OpenCraftingUIRequested = YagaEvents.AddMenu,
        ForgingSucceeded = YagaEvents.CraftingDone,
        ForgingSkipped = YagaEvents.CraftingCancelled,
        Shopping_Succeeded = YagaEvents.ShoppingSucceeded,
    }
}
