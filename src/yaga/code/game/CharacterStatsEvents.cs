using yaga.code.engine;

namespace yaga.code.game
{
    /// <summary>
    /// Names for character stats event ids that buffs use; each is the YagaEvents id of the same
    /// meaning.
    /// </summary>
    public static class CharacterStatsEvents
    {
        public const uint REP_CHANGED = YagaEvents.ReputationChanged;
        public const uint GOLD_BONUS_DMG = YagaEvents.IvanGoldBonusDamage;
    }
}
