using yaga.code.engine;

namespace yaga.code.game.combat.moves
{
    /// <summary>
    /// Holds the ids of the events after which a weapon's static enhancements are added again: the
    /// equipped hammer or secondary weapon changed.
    /// </summary>
    public class CM_StaticEffectManager
    {
        public const uint ADD_HAMMER_ENHANCEMENT = YagaEvents.HammerChanged;
        public const uint ADD_WEAPON_ENHANCEMENT = YagaEvents.SecondaryWeaponChanged;
    }
}
