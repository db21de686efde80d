/*
 * Runs a sweeping light-beam attack whose width and speed depend on the caster's remaining health.
 * Move start picks the arc spread and the sweep duration, then sets the caster's Spine timescale
 * so the ray's idle clip lasts one sweep. The Peak animation event spawns a shadow and a ray
 * parented to MirrorBeamRoot, aims them at one edge of the arc and spawns the damager. OnUpdate
 * then turns both beams from that edge across the arc as game time passes. End and cancel restore
 * the caster's original timescale, and cancel also stops the sweep and recycles both spawned
 * objects.
 */
using System;
using UnityEngine;
using Spine.Unity;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.combat;
using yaga.code.game.combat.datatypes;
using yaga.code.game.components;
using yaga.code.game.map_generation;
using yaga.code.game.spline;
using yaga.code.game.utils;
using static yaga.code.game.Strings;
using random = UnityEngine.Random;

namespace yaga.code.game.combat.moves
{
    public class CM_PoludnicaMirror : CombatMoveScript
    {
        public GameObject LighRay;
        public GameObject LightRayShadow;
        public float DamagerXPositionOffset = 2f;
        public float Level_1_SwipeDuration = 3f;
        public float Level_1_SwipeAngle = 60f;
        public float Level_2_SwipeDuration = 2f;
        public float Level_2_SwipeAngle = 35f;
        public float Level_3_SwipeDuration = 1f;
        public float Level_3_SwipeAngle = 30f;
        private CombatMove cm;
        private Damager dmg;
        private PoludnicaBehaviour poludnicaBehaviour;
        private CharacterStats charStats;
        private GameObject LightRayShadowInstance;
        private GameObject LightRayInstance;
        private bool isDuringSwiping;
        private float elapsedTime;
        private float sweepProgress;
        private float initialAttackAngle;
        private int sweepRotationDirection;
        private Vector2 attackDirection;
        private Vector3 damagerOffset;
        /// <summary>
        /// Timescale worked out at move start and passed to the spawned ray and shadow, so their
        /// idle clips run at the caster's pace.
        /// </summary>
        private float currentCMTimescale;
        private SkeletonAnimation poludnicaSkeleton;
        private SkeletonAnimation raySkeleton;
        private float initialAnimationTimescale;

        public override void OnCombatMoveStart()
        {
            base.OnCombatMoveStart();
            dmg = GetComponent<Damager>();
            cm = GetComponent<CombatMove>();
            poludnicaBehaviour = sourceEntity.GetComponent<PoludnicaBehaviour>();
            charStats = sourceEntity.GetComponent<CharacterStats>();
            poludnicaSkeleton = sourceEntity.GetComponent<SkeletonAnimation>();
            raySkeleton = LighRay.GetComponent<SkeletonAnimation>();

            // With the default values, lower health gives narrower and faster sweeps. Below 0.33
            // uses 30° over 1 s, below 0.66 uses 35° over 2 s, and anything else uses 60° over 3
            // s. A ratio of exactly 0.66 falls to the last branch.
            if (charStats.HealthRatio < 0.33f)
            {
                dmg.DamagerData.ArcSpreadAngle = Level_3_SwipeAngle;
                dmg.DamagerData.ArcTotalSweepDuration = Level_3_SwipeDuration;
            }            
            else if(charStats.HealthRatio < 0.66f)
            {
                dmg.DamagerData.ArcSpreadAngle = Level_2_SwipeAngle;
                dmg.DamagerData.ArcTotalSweepDuration = Level_2_SwipeDuration;
            }
            else
            {
                dmg.DamagerData.ArcSpreadAngle = Level_1_SwipeAngle;
                dmg.DamagerData.ArcTotalSweepDuration = Level_1_SwipeDuration;
            }

            // Saved so that end and cancel can put the caster's animation speed back.
            initialAnimationTimescale = poludnicaSkeleton.timeScale;
            var raySkeletonAnimation = raySkeleton.Skeleton.Data.FindAnimation("idle");
            var raySkeletonAnimationDuration = raySkeletonAnimation.Duration;

            // Example: an idle clip of 1.5 s and a 3 s sweep give a timescale of 0.5, which
            // stretches the clip over the whole sweep.
            poludnicaSkeleton.timeScale = raySkeletonAnimationDuration / dmg.DamagerData.ArcTotalSweepDuration;
            currentCMTimescale = poludnicaSkeleton.timeScale;
        }

        public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
        {
            base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);
            if (eventName == "Peak")
            {
                bool isFacingRight = sourceEntity.GetComponent<MovementData>().Facing.x >= 0f;
                // The damager is shifted DamagerXPositionOffset units toward the side Poludnica
                // faces. A facing x of exactly 0 counts as right.
                dmg.DamagerData.Offset = new Vector2(isFacingRight ? DamagerXPositionOffset : -DamagerXPositionOffset, 0f);

                // The shadow sits at the mirror root's x and the caster's y. The ray below is
                // placed at the mirror root itself, and the aim angle is measured from this shadow
                // position.
                Vector3 spawnPos = new Vector2(poludnicaBehaviour.MirrorBeamRoot.transform.position.x, sourceEntity.transform.position.y);

                LightRayShadowInstance = LightRayShadow.Spawn(spawnPos);
                var childEntity = LightRayShadowInstance.GetComponent<Entity>();
                childEntity.PostSelfEvent((uint)EntityEvents.AnimationChanging, new AnimationChangingEventArgs
                {
                    AnimationName = "idle",
                    Loop = false,
                    TimeScale = currentCMTimescale
                });

                LightRayInstance = LighRay.Spawn();
                var childEntity1 = LightRayInstance.GetComponent<Entity>();
                childEntity1.PostSelfEvent((uint)EntityEvents.AnimationChanging, new AnimationChangingEventArgs
                {
                    AnimationName = "idle",
                    Loop = false,
                    TimeScale = currentCMTimescale
                });

                LightRayInstance.transform.parent = poludnicaBehaviour.MirrorBeamRoot.transform;
                LightRayInstance.transform.localPosition = Vector2.zero;

                isDuringSwiping = true;
                elapsedTime = 0f;

                // Example: a target straight to the right gives 0°. With a 60° spread and a
                // clockwise sweep the start is +30°, and OnUpdate turns it by -60° to end at -30°.
                // A counter-clockwise sweep starts at -30° and ends at +30°.
                Vector3 vector = (state.CurrentTarget.transform.position - spawnPos);
                initialAttackAngle = Mathf.Atan2(vector.y, vector.x) * Mathf.Rad2Deg;
                int num = (dmg.DamagerData.ArcSweepClockwise ? 1 : -1);
                initialAttackAngle += dmg.DamagerData.ArcSpreadAngle / 2f * (float)num;

                entity.PostSelfEvent((uint)EntityEvents.SpawnDamager, new SpawnDamagerEventArgs
                {
                    AttackDirection = vector
                });
            }
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
            if (isDuringSwiping)
            {
                elapsedTime += YagaTime.GetElapsedGameTime(sourceEntity);
                sweepProgress = elapsedTime / dmg.DamagerData.ArcTotalSweepDuration;
                sweepRotationDirection = dmg.DamagerData.ArcSweepClockwise ? -1 : 1;
                // Lerp clamps progress to 1, so once the sweep time has passed the beams stay at
                // the far edge and don't overshoot.
                var zRotation = Mathf.Lerp(0, dmg.DamagerData.ArcSpreadAngle, sweepProgress) * (float)sweepRotationDirection;

                if ((bool)LightRayShadowInstance)
                {
                    // Rotation is reset to identity and rebuilt every frame from the start angle
                    // plus the current sweep, so earlier frames never add up.
                    LightRayShadowInstance.transform.rotation = Quaternion.identity;
                    LightRayShadowInstance.transform.Rotate(LightRayShadowInstance.transform.forward, initialAttackAngle);                    
                    LightRayShadowInstance.transform.Rotate(LightRayShadowInstance.transform.forward, zRotation);
                }

                if ((bool)LightRayInstance)
                {
                    LightRayInstance.transform.rotation = Quaternion.identity;
                    LightRayInstance.transform.Rotate(LightRayInstance.transform.forward, initialAttackAngle);
                    LightRayInstance.transform.Rotate(LightRayInstance.transform.forward, zRotation);
                }               
            }
        }

        public override void OnCombatMoveEnd()
        {
            base.OnCombatMoveEnd();
            poludnicaSkeleton.timeScale = initialAnimationTimescale;
        }

        public override void OnCanceled()
        {
            base.OnCanceled();
            // Keeps OnUpdate from touching the beams after they are recycled.
            isDuringSwiping = false;
            if ((bool)LightRayShadowInstance)
            {
                LightRayShadowInstance.Recycle();
            }
            if ((bool)LightRayInstance)
            {
                LightRayInstance.Recycle();
            }
            poludnicaSkeleton.timeScale = initialAnimationTimescale;
        }
    }
}
