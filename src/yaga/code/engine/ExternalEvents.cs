namespace yaga.code.engine
{
    /// <summary>
    /// Names for event ids that world items and the world scene use; each is the YagaEvents id of the
    /// same meaning.
    /// </summary>
    public static class ExternalEvents
    {
        public const uint NewPlayerSpawned = YagaEvents.NewPlayerSpawned;
        public const uint NewWeaponReceived = YagaEvents.NewWeaponReceived;
        public const uint ItemIdReceived = YagaEvents.ItemReceived;
    }
}
