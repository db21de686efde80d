using yaga.code.engine;

namespace engine.events.messages
{
    /// <summary>
    /// Bus message ids that the crafting screen casts from this enum; each member is the YagaEvents id
    /// it names.
    /// </summary>
    public enum BusSystemMessages : uint
    {
        BusSystemMEssagesCraftItem = YagaEvents.CraftWeapon,
    }
}
