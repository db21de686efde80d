/*
 * Holds attack numbers as serializable data: AttackValues carries the resolved values of one
 * attack plus its effect, on-hit-effect and hammer-extension lists, and AttackValuesMod carries
 * modifiers that stack onto each other. Mods stack through Compose, which multiplies the cost and
 * scaling multipliers and adds the flat bonuses. Reset returns a mod to its identity state
 * (multipliers 1, bonuses and stun chance 0), so composing with a freshly reset mod leaves the
 * other values unchanged.
 */
using System.Collections.Generic;
using UnityEngine;
using yaga.code.game.combat.datatypes;
using yaga.code.game.utils;

namespace yaga.code.game.combat.datatypes {
    [System.Serializable]
    public class AttackValues
    {
        public float StaminaCostMultiplier;
        public float LuckCostMultiplier;
        public float RangeMultiplier;
        public float ComputedDamage; 

        public float CriticalChance;
        public float CriticalDamageMultiplier;
        public float AttackSpeed;
        public float DamagerHitsBonusCount;
        public float ProjectilesBonusCount;
        public float ArmorPiercing;
        public float LuckFactor;
        public float PushbackDistance;
        public float AttackWeight;
        public float StunDuration;
        public float ChanceToSetOnFire;
        public float ChanceForChainLightning;
        public List<DamagerEffect> DamagerEffects;
        public List<OnHitEffects> OnHitEffects;
        public List<HammerExtension> HammerExtensions;
        
        public bool LethalHit;

        /// <summary>
        /// The lists start empty rather than null, so code that loops over OnHitEffects or
        /// AddRanges DamagerEffects works on a freshly built instance.
        /// </summary>
        public AttackValues()
        {
            DamagerEffects = new List<DamagerEffect>();
            OnHitEffects = new List<OnHitEffects>();
            HammerExtensions = new List<HammerExtension>();
        }
    }

    [System.Serializable]
    public class AttackValuesMod
    {
        /// <summary>
        /// A 0 to 100 percentage; Compose reads it from the incoming mod to decide whether that
        /// mod's StunTimeBonus is added.
        /// </summary>
        [Header("Additive Chances")]
        [Range(0, 100)]
        public float StunChance;
        
        [Header("Additive Bonuses")]
        public float DamageBonus;
        public float CriticalChanceBonus;
        public float ArmorPiercingBonus;
        public float PushbackDistanceBonus;
        public float WeightBonus;
        public float StunTimeBonus;
        
        [Header("Costs")]
        public float StaminaCostMultiplier = 1;
        public float LuckCostMultiplier    = 1;
        
        [Header("Multipliers")]
        public float DamageMultiplier = 1f;
        public float CriticalDamageMultiplier = 1f;
        public float RangeMultiplier = 1f;
        public float AttackSpeedMultiplier = 1f;
        
        /// <summary>
        /// Reset repeats the field initializers, so every new mod starts as the identity.
        /// </summary>
        public AttackValuesMod() {
            Reset();
        }

        /// <summary>
        /// Multiplicative fields multiply and flat fields add. For example, a DamageMultiplier of
        /// 1.5 composed with 2 gives 3, and a DamageBonus of 5 composed with 3 gives 8. StunChance
        /// itself is never combined.
        /// </summary>
        public void Compose(AttackValuesMod other) {
            StaminaCostMultiplier *= other.StaminaCostMultiplier;
            LuckCostMultiplier    *= other.LuckCostMultiplier;
            DamageMultiplier           *= other.DamageMultiplier;
            CriticalDamageMultiplier   *= other.CriticalDamageMultiplier;
            RangeMultiplier            *= other.RangeMultiplier;
            AttackSpeedMultiplier      *= other.AttackSpeedMultiplier;
            DamageBonus                += other.DamageBonus;
            CriticalChanceBonus        += other.CriticalChanceBonus;
            ArmorPiercingBonus         += other.ArmorPiercingBonus;
            PushbackDistanceBonus      += other.PushbackDistanceBonus;
            // The stun time is added only when MathHelpers.Chance100 passes for the incoming mod's
            // StunChance, so the roll happens once per Compose call rather than once per hit.
            if (MathHelpers.Chance100(other.StunChance)) {
                StunTimeBonus += other.StunTimeBonus;
            }
            WeightBonus                += other.WeightBonus;
        }

        public void Reset() {
            StaminaCostMultiplier = 1;
            LuckCostMultiplier    = 1;
            StunChance            = 0;
            
            DamageMultiplier             = 1;
            CriticalDamageMultiplier     = 1;
            RangeMultiplier              = 1;
            AttackSpeedMultiplier        = 1;
            DamageBonus                  = 0;
            CriticalChanceBonus          = 0;
            ArmorPiercingBonus           = 0;
            PushbackDistanceBonus        = 0;
            WeightBonus                  = 0;
            StunTimeBonus                = 0;
        }
    }
}
