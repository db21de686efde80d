using yaga.code.engine;

namespace yaga.code.game.combat.datatypes
{
    /// <summary>
    /// Weapon event ids that combat scripts cast from this enum; each member is the YagaEvents id it
    /// names.
    /// </summary>
    public enum WeaponEvents : uint
    {
        EventCoolDownComplete = YagaEvents.WeaponDestroyedByLikho,
        AttackMissed = YagaEvents.IvanAttackMiss,
    }
}
