/*
 * Shows a temporary target indicator on this object whenever a CombatTargetHighlighted self event
 * arrives. The first time it is enabled, it spawns the indicator prefab from the global
 * GameFeelTweakables as a child. It scales the indicator by the X scale of the first skeleton bone
 * whose name contains "vfx_bleeding", or by 1 if there is no such bone. Every further highlight
 * resets the timer. OnUpdate adds up the entity's game time and recycles the indicator once
 * CombatTargetHighlightDuration is exceeded.
 */
using Spine.Unity;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.enums;
using yaga.code.game.map_generation;
using yaga.code.game.scriptableobjects;
using yaga.code.game.utils;
using Spine;

namespace yaga.code.game.behaviours
{
    public class CombatTargetHighlight : YagaBehaviour
    {
        public float ColorId;

        private const string boneName = "vfx_bleeding";
        private float boneScale = 1;
        private bool boneScaleComputed;

        private GameObject targetIndicator;
        
        private float duration;
        private float elapsed;

        public override void GetReferences()
        {
            base.GetReferences();
            // Clearing the flag makes the bone scale be read again after references are refreshed.
            boneScaleComputed = false;
        }

        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            base.OnSelfEvent(eventId, eventArgs);
            if (eventId != YagaEvents.CombatTargetHighlighted)
            {
                return;
            }
            EnableOutline();
        }

        void ComputeBoneScale()
        {
            if (boneScaleComputed)
            {
                return;
            }
            boneScaleComputed = true;
            boneScale = 1f;

            var skeletonAnimation = GetComponent<SkeletonAnimation>();
            if (skeletonAnimation == null)
            {
                return;
            }

            var bone = skeletonAnimation.skeleton.bones.Find(x =>
            {
                // The match is on a substring of the bone name, so the first bone that contains it
                // wins.
                return (x.data.name.Contains(boneName));
            });

            if (bone == null)
            {
                return;
            }
            boneScale = bone.scaleX;
        }

        void EnableOutline()
        {
            ComputeBoneScale();
            GameFeelTweakables tweakables = Globals.Instance.GameFeelTweakables;
            // The indicator is reused while it is still shown, so repeated highlights extend its
            // time rather than stacking copies.
            if (targetIndicator == null)
            {
                targetIndicator = tweakables.TargetIndicatorPrefab.Spawn(transform, Vector3.zero);
            }

            targetIndicator.SetActive(true);
            targetIndicator.transform.localScale = Vector3.one * boneScale;
            elapsed = 0f;
            duration = tweakables.CombatTargetHighlightDuration;
        }

        void DisableOutline()
        {
            targetIndicator.SetActive(false);
            targetIndicator.Recycle();
            // Clearing the reference stops OnUpdate from counting, and it makes the next highlight
            // spawn a fresh indicator.
            targetIndicator = null;
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
            if (targetIndicator != null)
            {
                // The check runs before the increment, so the indicator lasts one update past the
                // duration. With a duration of 0.5 and steps of 0.2, elapsed reaches 0.6, and the
                // next update disables it.
                if (elapsed > duration)
                {
                    DisableOutline();
                }
                else
                {
                    elapsed += YagaTime.GetElapsedGameTime(entity);
                }
            }
        }
    }
}
