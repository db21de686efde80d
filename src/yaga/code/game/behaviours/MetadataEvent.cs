using yaga.code.engine;

namespace yaga.code.game.behaviours
{
    /// <summary>
    /// The id of the event that the bad luck VFX passes to its callback at its peak.
    /// </summary>
    public static class MetadataEvent
    {
        public const uint ID = YagaEvents.BadLuckVFXPeak;
    }
}
