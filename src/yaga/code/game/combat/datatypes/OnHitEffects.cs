/*
 * Serializable bundle of on-hit status chances for fire, poison, bleed, lightning, chain
 * lightning, stun, enrage, confuse, befriend and fear. Each status has a separate powershot chance
 * and a list of secondary buffs. Combine merges another bundle into this one: chances are added,
 * buff lists are appended, and stun duration takes the larger value. Being a struct, it is merged
 * in place only when Combine is called on a variable, field or array element, not on a copy
 * returned by a property or list indexer.
 */
using System;
using System.Collections.Generic;
using yaga.code.game.buffs;
using UnityEngine;

namespace yaga.code.game.combat.datatypes
{
       
    /// <summary>
    /// Serializable lets Unity store and show the struct as a nested field of assets and
    /// components.
    /// </summary>
    [Serializable]
    public struct OnHitEffects {
        /*
         * FIRE EFFECTS
         */
        [Range(0f, 100f)] public float ChanceToSetOnFire;
        /// <summary>
        /// Buff lists are references, so copies of this struct share them, and an append through
        /// one copy shows in the others.
        /// </summary>
        public List<Buff> SetOnFireSecondaryEffects;
        /// <summary>
        /// Powershot chances are kept apart from the normal ones and are merged separately in
        /// Combine.
        /// </summary>
        [Range(0f, 100f)] public float ChanceToSetOnFirePowershot;
        /*
         * POISON EFFECTS
         */
        [Range(0f, 100f)] public float ChanceToPosion;
        public List<Buff> PosionSecondaryEffects;
        [Range(0f, 100f)] public float ChanceToPosionPowershot;
        
        
        /*
         * BLEED EFFECTS
         */
         [Range(0f, 100f)] public float ChanceToBleed;
        public List<Buff> BleedSecondaryEffects;
        [Range(0f, 100f)] public float ChanceToBleedPowershot;

        /*
         * LIGHTNING EFFECTS
         */
        [Range(0f, 100f)] public float ChanceToLightning;
        public List<Buff> LightningSecondaryEffects;
        [Range(0f, 100f)] public float ChanceToLightningOnPowershot;

        /*
         * CHAIN LIGHTNING EFFECTS
         */
        [Range(0f, 100f)] public float ChanceForChainLightning;
        public List<Buff> ChainLightningSecondaryEffects;
        [Range(0f, 100f)] public float ChanceForChainLightningPowershot;

        /*
         * STUN EFFECTS
         */
        [Range(0f, 100f)] public float ChanceToStun;
        public List<Buff> StunSecondaryEffects;
        [Range(0f, 100f)] public float ChanceToStunOnPowershot;
        /// <summary>
        /// The only field that is not summed: Combine keeps the longer duration.
        /// </summary>
        public float StunDuration;
        
            
        /*
         * ENRAGE EFFECTS
         */
        [Range(0f, 100f)] public float ChanceToEnrage;
        public List<Buff> EnrageSecondaryEffects;
        [Range(0f, 100f)] public float ChanceToEnrageOnPowershot;
        
        
        /*
         * CONFUSE EFFECTS
         */
        [Range(0f, 100f)] public float ChanceToConfuse;
        public List<Buff> ConfuseSecondaryEffects;
        [Range(0f, 100f)] public float ChanceToConfuseOnPowershot;
        
        
        /*
         * BEFRIEND EFFECTS
         */
        [Range(0f, 100f)] public float ChanceToBefriend;
        public List<Buff> BefriendSecondaryEffects;
        [Range(0f, 100f)] public float ChanceToBefriendOnPowershot;
        
        /*
         * FEAR EFFECTS
         */
         [Range(0f, 100f)] public float ChanceToApplyFear;
        public List<Buff> FearSecondaryEffects;
        [Range(0f, 100f)] public float ChanceToApplyFearOnPowershot;

        /// <summary>
        /// Chances are summed without clamping, so 60 plus 60 gives 120 despite the 0–100 inspector
        /// range. Combining the same bundle twice adds its chances twice and appends its buffs
        /// twice, since AddRange keeps duplicates.
        /// </summary>
        public void Combine(OnHitEffects other) {
            // Combine poison effects
            ChanceToPosion += other.ChanceToPosion;
            ChanceToPosionPowershot += other.ChanceToPosionPowershot;
            // A null list on this side is replaced by a new list before appending. The other
            // bundle's list must be non-null, because List.AddRange throws ArgumentNullException
            // for null.
            if (PosionSecondaryEffects == null) {
                PosionSecondaryEffects = new List<Buff>();
            }
            // Appending changes the list object itself, which may be shared with other copies of
            // this struct.
            PosionSecondaryEffects.AddRange(other.PosionSecondaryEffects);

            // Combine lightning effects
            ChanceToLightning += other.ChanceToLightning;
            ChanceToLightningOnPowershot += other.ChanceToLightningOnPowershot;
            if (LightningSecondaryEffects == null) {
                LightningSecondaryEffects = new List<Buff>();
            }
            LightningSecondaryEffects.AddRange(other.LightningSecondaryEffects);

            // Combine fire effects
            ChanceToSetOnFire += other.ChanceToSetOnFire;
            ChanceToSetOnFirePowershot += other.ChanceToSetOnFirePowershot;
            if (SetOnFireSecondaryEffects == null) {
                SetOnFireSecondaryEffects = new List<Buff>();
            }
            SetOnFireSecondaryEffects.AddRange(other.SetOnFireSecondaryEffects);
                
            // Combine bleed effects
            ChanceToBleed += other.ChanceToBleed;
            ChanceToBleedPowershot += other.ChanceToBleedPowershot;
            if (BleedSecondaryEffects == null) {
                BleedSecondaryEffects = new List<Buff>();
            }
            BleedSecondaryEffects.AddRange(other.BleedSecondaryEffects);
            
            // Combine chain lightning effects
            ChanceForChainLightning += other.ChanceForChainLightning;
            ChanceForChainLightningPowershot += other.ChanceForChainLightningPowershot;
            if (ChainLightningSecondaryEffects == null) {
                ChainLightningSecondaryEffects = new List<Buff>();
            }
            ChainLightningSecondaryEffects.AddRange(other.ChainLightningSecondaryEffects);
                
            // Combine stun effects
            ChanceToStun += other.ChanceToStun;
            ChanceToStunOnPowershot += other.ChanceToStunOnPowershot;
            // For example, durations 2 and 3 combine to 3, not 5.
            StunDuration = Math.Max(StunDuration, other.StunDuration);
            if (StunSecondaryEffects == null) {
                StunSecondaryEffects = new List<Buff>();
            }
            StunSecondaryEffects.AddRange(other.StunSecondaryEffects);
                
            // Combine enrage effects
            ChanceToEnrage += other.ChanceToEnrage;
            ChanceToEnrageOnPowershot += other.ChanceToEnrageOnPowershot;
            if (EnrageSecondaryEffects == null) {
                EnrageSecondaryEffects = new List<Buff>();
            }
            EnrageSecondaryEffects.AddRange(other.EnrageSecondaryEffects);
            
            // Combine confuse effects
            ChanceToConfuse += other.ChanceToConfuse;
            ChanceToConfuseOnPowershot += other.ChanceToConfuseOnPowershot;
            if (ConfuseSecondaryEffects == null) {
                ConfuseSecondaryEffects = new List<Buff>();
            }
            ConfuseSecondaryEffects.AddRange(other.ConfuseSecondaryEffects);
            
            // Combine befriend effects
            ChanceToBefriend += other.ChanceToBefriend;
            ChanceToBefriendOnPowershot += other.ChanceToBefriendOnPowershot;
            if (BefriendSecondaryEffects == null) {
                BefriendSecondaryEffects = new List<Buff>();
            }

            BefriendSecondaryEffects.AddRange(other.BefriendSecondaryEffects);

            // Combine fear effects
            ChanceToApplyFear += other.ChanceToApplyFear;
            ChanceToApplyFearOnPowershot += other.ChanceToApplyFearOnPowershot;
            if (FearSecondaryEffects == null) {
                FearSecondaryEffects = new List<Buff>();
            }

            // Each block touches only its own fields, so the order of the blocks does not change
            // the result.
            FearSecondaryEffects.AddRange(other.FearSecondaryEffects);
        }
    }
    
}
