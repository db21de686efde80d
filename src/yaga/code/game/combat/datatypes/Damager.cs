using System.Collections.Generic;
using FMODUnity;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.buffs;
using yaga.code.game.combat.damagers;

namespace yaga.code.game.combat.datatypes {

    /// <summary>
    /// Component on a damager prefab that pairs a name with its settings and with the mods stacked
    /// on top of them.
    /// </summary>
    public class Damager : MonoBehaviour {
	    [Strings.YagaProperty("yaga.code.game.Strings+DamagerNames.Values")]
	    public string DamagerName;
	    
	    /// <summary>  This is the DATA TYPE of the Damager, it's name doesn't represent the specific type of damage it's going to do. </summary>
	    public DamagerData DamagerData;

	    /// <summary>  This is the mod the DamagerData coming from the mod system through Artifacts or weapon mods, this will add on top of it.  </summary>
	    public AttackValuesMod DamageMods;
    }

    [System.Serializable]
    public class DamagerData {
        /// <summary>
        /// These are plain serialized settings copied into a DamagerAttackScript by SetProperties.
        /// Only some fields are used by each damager type.
        /// </summary>
        public bool RotateTowardsAttackData = true;
        /// <summary>
        /// The time in seconds before a hit target can be hit again.
        /// </summary>
        public float CollisionListTimeToForget = 1f;
        
        /// <summary>
        /// This count is not read by the code here, since SetProperties passes 1 to the memory
        /// directly.
        /// </summary>
        public int CollisionListCount = 1;
        
        /// <summary> If the attack should move with the source entity this can be used. </summary>
        public bool MoveWithSource;

        /// <summary> This is the possition equivalence to the entity with the source, it's being to control the collider, so,
        /// the attack (source) should start and the end in the same position but it must be with the collider in front of it. </summary>
        public Vector2 Offset = Vector2.zero;
        public float ArcRadius = 5f;
        public float ArcSpreadAngle = 60f;
        public float ArcTotalSweepDuration = 1f;
        public int ArcSweepCounts = 1;
        public float DirectionalOffset;
        
        public float ArcsWidth;
        public float ArcMinAngle = 5;
        public int ArcsNumber = 1;
        public bool ArcSweepClockwise = true;

        public CircularDamagerStyle CircleGrowStyle;
        public float CircleRadius;
        public float CircleGrowDuration;
        public bool DestroyAfterGrowth = true;
        public AnimationCurve RadiusScaleVariation;
        public bool AdjustTickVariation;
        public AnimationCurve DamagerTickVariation;
        public float CircleLifetime = 1f;
        
        
        
        public float ProjectileColliderRadius = 0.5f;
        public float BallisticProjectileSpeed = 1f;
        public float BallisticProjectileLifetime = 5f;
        public float BallisticProjectileMaxDistance = 10f;
        public float SpreadProjectileMinScale = 0.7f;
        public float SpreadProjectileMaxScale = 1f;
        public float SpreadProjectileMinSpeed;
        public float SpreadProjectileMaxSpeed;
        public float SpreadProjectileRandomOffset = 1f;
        public float SpreadProjectileTrajectoryMin = 1f;
        public float SpreadProjectileTrajectoryMax = 2f;
        
        public bool DestroyAfterLifetime = false;
        public List<Buff> OnHitBuffs;

            // Flying Hammer
            public FlyingHammerConfig HammerConfig;

            public AnimationCurve MagicHammerGravityOrbitSpeed;
            public float MagicHammerGravityMinTurnRate = 0.1f;
            public float MagicHammerGravityMaxTurnRate = 1f;
            public float MagicHammerGravityMaxOrbit;
            public AnimationCurve MagicHammerOrbitalSpeed;
            public float MagicHammerOrbitalRadius;
            public float MagicHammerOrbitalTimeToForget;
            
            public float MagicHammerHeavyMaxAnimationTimeScale;
            public float MagicHammerHeavyMinAnimationTimeScale;
            public AnimationCurve MagicHammerHeavyVault;
            
            //Enemy combats
            public float TrapRadius;
            public float TrapIdleTime;
            
            public AnimationCurve GrapplingHookOutgoingSpeed;
            public AnimationCurve GrapplingHookReturnSpeed;
            public float GrapplingHookStunDurationEnemy;
            public float GrapplingHookStunDurationIvan;
            public float GrapplingHookChainWidth;
            public Vector2 GrapplingHookChainHandOffset;
            
            public bool FilterHitWithTags;
            public TagList FilterTagList;
            /// <summary>
            /// The FMOD event path played on each valid hit. An empty value is passed on to the
            /// audio helper unchanged.
            /// </summary>
            [EventRef]
            public string OnHitSoundID;
    }
}
