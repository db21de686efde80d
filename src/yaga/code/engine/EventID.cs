namespace yaga.code.engine
{
    /// <summary>
    /// Event ids that dialogue and map-generation scripts cast from this enum; each member is the
    /// YagaEvents id it names.
    /// </summary>
    public enum EventID : uint
    {
        PlayerEntered = YagaEvents.SensorEnter,
        PlayerExited = YagaEvents.SensorExit,
        ON_MINIMAP_GENERATE = YagaEvents.GenerateMinimap,
        SudiceDialogOptionsSelected = YagaEvents.SudiceDialogOptionsSelected,
    }
}
