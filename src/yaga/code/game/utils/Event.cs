using yaga.code.engine;

namespace yaga.code.game.utils
{
    /// <summary>
    /// Names for event ids that rooms and the attack debug view read; each is the YagaEvents id of the
    /// same meaning.
    /// </summary>
    public static class Event
    {
        public const uint PLAYER_IS_DEAD = YagaEvents.PlayerDied;
        public const uint ENCOUNTER_F_LAST_ENEMY_KILLED = YagaEvents.CombatEncounterCleared;
        public const uint GAMEPLAY_START = YagaEvents.GameplayStart;
        public const uint PLAYER_TRIGGER_ENTERED_ROOM = YagaEvents.PlayerEnteredRoom;
        public const uint PLAYER_TRIGGER_EXITED_ROOM = YagaEvents.PlayerExitedRoom;
        public const uint IVAN_ATTACK = YagaEvents.EntityDamaged;
        public const uint IVAN_ATTACK_MISS = YagaEvents.IvanAttackMiss;
        public const uint IVAN_ATTACK_GOLD = YagaEvents.IvanGoldBonusDamage;
    }
}
