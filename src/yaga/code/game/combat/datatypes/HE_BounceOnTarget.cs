/*
 * Makes a hammer bounce repeatedly off the first entity it hits: each hit sends it away, and each
 * stop sends it back at that entity. The cycle ends when the bounce limit is passed, when the
 * target dies or when the hammer is called. The target, its cached CharacterState, the active flag
 * and the count live in the hammer's ExtensionsData, so each hammer keeps its own cycle.
 * OnHammerHit starts or continues a cycle and OnHammerStopped aims the return. OnHammerCall or a
 * failed check clears the data; a failed check also hands control back through CarryOnFromTarget.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using PathCreation.Examples;
using yaga.code.engine;
using yaga.code.game.buffs;
using yaga.code.game.combat.datatypes;
using yaga.code.game.combat.damagers;
using yaga.code.game.behaviours;
using yaga.code.game.gamefeel;
using yaga.code.game.platforms;
using yaga.code.game.rendering;
using yaga.code.game.ui;
using yaga.code.game.vfx;
using yaga.code.game.vfx.duplicators;
using yaga.code.game.vfx.spawners;
using yaga.code.generics;
using yaga.code.game.utils;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using Random = UnityEngine.Random;

namespace yaga.code.game.combat.datatypes
{
    [CreateAssetMenu(menuName = "Yaga/Crafting/HammerExtensions/BounceOnTarget")]
    public class HE_BounceOnTarget : HammerExtension
    {
        public float BaseSpeed;
        public AnimationCurve BounceAwaySpeed;
        public AnimationCurve BounceReturnSpeed;
        public int MaxBounceCount;

        public override void OnHammerHit(DMG_FlyingHammer hammer, Entity other, Vector2 direction)
        {
            HammerExtensionsData extensionData = hammer.ExtensionsData;
            
            // Without a source entity the hammer bounces straight back along the hit direction.
            // With one, it heads from the hammer toward the source.
            Vector2 newDirection = -direction;

            if (hammer.AttackData.SourceEntity != null)
                newDirection = -(hammer.transform.position - hammer.AttackData.SourceEntity.transform.position)
                    .normalized;

            // While a bounce is active, a hit on any other entity falls through both branches and
            // leaves the objective unchanged.
            if (extensionData.BounceIsActive && extensionData.BounceTarget == other)
            {
                extensionData.BounceCount++;
                PayBadLuckCost(hammer);
                
                // This branch adds two to the count per repeat hit. With MaxBounceCount 3, the
                // first hit leaves the count at 1 and the second at 3; the third hit reaches 4 and
                // ends the bounce.
                if (extensionData.BounceCount > MaxBounceCount || IsTargetNullOrDead(hammer)) 
                {
                    ClearBounceData(hammer);
                    hammer.CarryOnFromTarget();
                    return;
                }
                
                hammer.State.SetObjective(newDirection, BaseSpeed, BounceAwaySpeed, HammerObjectivesPriority);
                extensionData.BounceCount++;
            }

            if (extensionData.BounceTarget == null)
            {
                SetBounceData(hammer, other);
                
                // A target without a CharacterState cannot be checked for death, so the bounce
                // ends at once.
                if (extensionData.BounceTargetState == null)
                {
                    ClearBounceData(hammer);
                    hammer.CarryOnFromTarget();
                    return;
                }
                
                hammer.State.SetObjective(newDirection, BaseSpeed, BounceAwaySpeed, HammerObjectivesPriority);
                extensionData.BounceCount++;
            }
        }

        public override void OnHammerCall(DMG_FlyingHammer hammer)
        {
            ClearBounceData(hammer);
        }

        public override void OnHammerStopped(DMG_FlyingHammer hammer)
        {
            HammerExtensionsData extensionData = hammer.ExtensionsData;

            if (IsTargetNullOrDead(hammer))
            {
                ClearBounceData(hammer);
                hammer.CarryOnFromTarget();
                return;
            }

            // Drops the target from the hammer's collision memory before flying back at it, so the
            // coming contact is not treated as an already remembered one.
            hammer.CollisionHitMemory.Remove(extensionData.BounceTarget);
            hammer.State.SetObjective(extensionData.BounceTarget.transform, BaseSpeed, BounceReturnSpeed, HammerObjectivesPriority);
        }

        private bool IsTargetNullOrDead(DMG_FlyingHammer hammer)
        {
            HammerExtensionsData extensionData = hammer.ExtensionsData;
            return extensionData.BounceTarget == null
                   || extensionData.BounceTargetState == null || extensionData.BounceTargetState.HasActiveState(LifecycleState.Dead);
        }

        private void ClearBounceData(DMG_FlyingHammer hammer)
        {
            hammer.ExtensionsData.BounceIsActive = false;
            hammer.ExtensionsData.BounceTarget = null;
            hammer.ExtensionsData.BounceTargetState = null;
            hammer.ExtensionsData.BounceCount = 0;
        }

        private void SetBounceData(DMG_FlyingHammer hammer, Entity target)
        {
            hammer.ExtensionsData.BounceIsActive = true;
            hammer.ExtensionsData.BounceTarget = target;
            // Cached once here; IsTargetNullOrDead reads this cached state rather than querying
            // the target again.
            hammer.ExtensionsData.BounceTargetState = target.GetComponent<CharacterState>();
            hammer.ExtensionsData.BounceCount = 0;
        }
    }
}
