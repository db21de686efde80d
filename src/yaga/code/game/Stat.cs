/*
 * Numbers each character stat with an explicit value from 0 to 31 and records how many base stats
 * and how many stats exist in total.
 */
using yaga.code.utils;

namespace yaga.code.game
{
    public enum Stat
    {
        // Base stats
        Body = 0,
        Mind = 1,
        Fate = 2,
        
        MaxWillpower = 3,
        /// <summary>
        /// Values are set explicitly, so MaxStamina is 5 and MaxBadLuck 4 whatever their order in
        /// the list.
        /// </summary>
        MaxStamina = 5,
        MaxBadLuck = 4,
        MaxXP = 21,
        XPValue = 23,
        StaminaRecoveryRate = 6,
        Damage = 7,
        Speed = 8,
        AttackSpeed = 9,
        CriticalChance = 10,
        Weight = 11,
        
        // Bonus stats
        IncomingDamageCriticalChanceBonus = 13,
        DamagersOnHitBonus = 14,
        ProjectilesBonus = 15,
        Resistance = 16,
        
        // Multiplier stats
        IncomingDamageMultiplier = 12,
        StaminaCostMultiplier = 17,
        LuckCostMultiplier = 18,
        StaminaDamagePassthroughMultiplier = 19,
        StaminaUsePassthroughMultiplier = 20,
        XPGainMultiplier = 22,
        SellPriceMultiplier = 24,
        BuyPriceMultiplier = 25,
        MagicItemCostMultiplier = 26,
        SecondaryAttackCostMultiplier = 27,
        KopeksDropMultiplier = 28,
        BodyPartsDropMultiplier = 29,
        DodgeStaminaCostMultiplier = 30,
        HitChance = 31,
    }

    public enum StatCounts
    {
        /// <summary>
        /// Body, Mind and Fate hold 0 to 2, so this count bounds the base stats.
        /// </summary>
        BaseStatsCount = 3,
        /// <summary>
        /// Stat values cover 0 through 31 with no gaps, so 32 is both the member count and one past
        /// the highest value; a stat added as 32 would leave this one short unless it is raised.
        /// </summary>
        AllStatsCount = 32
    }
}
