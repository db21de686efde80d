using yaga.code.engine;

namespace yaga.code.game.buffs
{
    /// <summary>
    /// Event ids that buffs and the world charms system cast from this enum; each member is the
    /// YagaEvents id it names.
    /// </summary>
    public enum EventIDs : uint
    {
        LEVEL_LOADED = YagaEvents.LevelGenerationCompleted,
        ENTITY_SPAWNED = YagaEvents.EntitySpawned,
        GAMEPLAY_START = YagaEvents.GameplayStart,
        STUN = YagaEvents.StunnedEvent,
        UNSTUN = YagaEvents.RemoveStunState,
        ENEMY_STATUS_EFFECT = YagaEvents.NewStatusEffect,
        REMOVE_ENEMY_STATUS_EFFECT = YagaEvents.RemoveStatusEffect,
        BUFF_ADDED_WORLD_CHARMS = YagaEvents.AddWorldCharm,
    }
}
