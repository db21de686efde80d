namespace yaga.code.engine
{
    /// <summary>
    /// Names for event ids that entity, item, gameplay and node scripts post and read; each is the
    /// YagaEvents id of the same name or meaning.
    /// </summary>
    public static class EntityEvents
    {
        public const uint NewPlayerSpawned = YagaEvents.NewPlayerSpawned;
        public const uint PlayerPlacedAtSpawnpoint = YagaEvents.SpawnPointActivated;
        public const uint NewWeapon = YagaEvents.NewWeaponReceived;
        public const uint NewWeaponReceived = YagaEvents.NewWeaponReceived;
        public const uint TraitReceived = YagaEvents.TraitReceived;
        public const uint DeathCompleted = YagaEvents.EntityKilled;
        public const uint BasicAttack = YagaEvents.BasicAttack;
        public const uint Pushback = YagaEvents.PushbackEvent;
        public const uint MovementChanged = YagaEvents.PositionChanged;
        public const uint SpawnDamager = YagaEvents.SpawnDamager;
        public const uint AnimationChanging = YagaEvents.AnimationChanging;
        public const uint AnimationEvent = YagaEvents.AnimationEvent;
        public const uint CoinsChanged = YagaEvents.CoinsChanged;
        public const uint BodyPartsChanged = YagaEvents.BodyPartsChanged;
        public const uint HealthRegeneration = YagaEvents.EntityHealthRegeneration;
        public const uint ItemSpawned = YagaEvents.ItemSpawned;
        public const uint Barrier = YagaEvents.SkazkaPathRemoveBarrier;
    }
}
