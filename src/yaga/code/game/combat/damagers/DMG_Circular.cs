/*
 * Damages everything inside a circle around the damager. The radius can be fixed, grow linearly to
 * a maximum, or follow a curve over time. SetProperties copies the shape and timing settings from
 * DamagerData. Each OnUpdate recomputes currentRadius from elapsedTime, advances the time,
 * optionally rescales the hit forget time, and ends the damager after growth or after its
 * lifetime. Each OnFixedUpdate overlaps the current circle against the target mask and passes
 * valid hits to OnHit.
 */
using yaga.code.engine;
using yaga.code.game.combat.datatypes;
using yaga.code.game.utils;
using UnityEngine;
using System;

namespace yaga.code.game.combat.damagers
{
    class DMG_Circular : DamagerAttackScript
    {
        protected CircularDamagerStyle circleGrowStyle;
        protected float circleRadius;
        protected float circleGrowDuration;
        protected bool destroyAfterGrowth;
        protected float circleLifetime;
        protected bool destroyAfterLifetime;
        protected AnimationCurve RadiusScaleVariation;
        protected bool adjustTickVariation;
        protected AnimationCurve damagerTickVariation;

        protected float currentRadius;
        protected Collider2D[] hits;
        protected float elapsedTime;

        public override void Initialize()
        {
            base.Initialize();
            // The buffer holds 10 colliders, so OverlapCircleNonAlloc reports at most 10 hits per
            // physics step and drops any beyond that.
            hits = new Collider2D[10];
            currentRadius = 0;
            elapsedTime = 0;
        }

        public override void SetProperties(DamagerData data, AttackValues damageValues, CombatMoveInstanceData instanceData, float entityNrAttacks = 1f)
        {
            base.SetProperties(data, damageValues, instanceData, entityNrAttacks);
            circleGrowStyle = data.CircleGrowStyle;
            circleRadius = data.CircleRadius;
            circleGrowDuration = data.CircleGrowDuration;
            destroyAfterGrowth = data.DestroyAfterGrowth;

            RadiusScaleVariation = data.RadiusScaleVariation;
            adjustTickVariation = data.AdjustTickVariation;
            damagerTickVariation = data.DamagerTickVariation;

            circleLifetime = data.CircleLifetime;
            destroyAfterLifetime = data.DestroyAfterLifetime;
        }

        public override void OnFixedUpdate()
        {
            CheckCollisions();
            base.OnFixedUpdate();
        }

        public override void OnUpdate()
        {
            base.OnUpdate();

            // The radius uses elapsedTime before this update's increment, so the first update uses
            // time 0.
            switch (circleGrowStyle)
            {
                case CircularDamagerStyle.FixedRadius:
                    currentRadius = circleRadius;
                    break;
                case CircularDamagerStyle.GrowToRadius:
                    // Example: radius 3 and grow duration 2. At 1s the radius is 1.5; from 2s on,
                    // the Min caps it at 3.
                    currentRadius = Math.Min(circleRadius * (elapsedTime / circleGrowDuration), circleRadius);
                    break;
                case CircularDamagerStyle.DynamicRadius:
                    // The curve input is normalized time. After the grow duration the input goes
                    // above 1, and the curve's own settings past its last key decide the radius.
                    currentRadius = circleRadius * RadiusScaleVariation.Evaluate(elapsedTime / circleGrowDuration);
                    break;
            }

            elapsedTime += AttackData.SourceEntity.GetElapsedGameTime();


            if (adjustTickVariation)
            {
                // Sampled after the time advance. The base CollisionListTimeToForget is scaled
                // fresh each update, so the factor never compounds. Example: a curve value of 0.5
                // halves the forget time.
                float curveValue = damagerTickVariation.Evaluate(elapsedTime / circleGrowDuration);
                UpdateTimeToForget(CollisionListTimeToForget * curveValue);
            }

            if (elapsedTime > circleGrowDuration && destroyAfterGrowth)
            {
                OnFinished();
            }

            // A lifetime of 0 means no time limit. The lifetime is checked only when the damager
            // is not already ended by growth.
            if(!destroyAfterGrowth && circleLifetime != 0.0f && elapsedTime > circleLifetime)
            {
                OnFinished();
            }

        }

        protected override void OnHitShield(Entity owner)
        {
            base.OnHitShield(owner);
            // Any shield hit ends the circle right away.
            OnFinished(true);
        }

        protected virtual void CheckCollisions()
        {
            // Only layers in AttackData.TargetMask are tested, at the radius left by the last
            // OnUpdate. The red gizmo shows the current radius and the green one shows the full
            // radius.
            int count = Physics2D.OverlapCircleNonAlloc(transform.position, currentRadius, hits, AttackData.TargetMask);
            YagaDebug.DrawCircle(transform.position, currentRadius, Color.red);
            YagaDebug.DrawCircle(transform.position, circleRadius, Color.green);

            if (count <= 0) return;

            // Only the first count slots are iterated, so entries left from earlier steps are
            // ignored.
            for (int i = 0; i < count; i++)
            {
                if (IsValidColliderHit(hits[i], out var otherEntity))
                {
                    GetPointOfContactAndDirection(otherEntity, out Vector2 hitPoint, out Vector2 dir, AttackData.TargetMask);
                    OnHit(otherEntity, hitPoint);
                }
            }
        }
    }
}
