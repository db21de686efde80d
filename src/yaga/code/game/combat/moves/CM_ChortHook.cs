/*
 * Runs a hook pull. When the start animation completes, a looping animation begins and a hook
 * damager is spawned toward the current target. The hook reports the entity it reached, which is
 * stored, and calls back when it returns. On return the loop ends; if the stored target is still
 * alive, the source plays a heal animation, receives BuffToBeApllied and force-kills the target.
 * Cancel and end both drop the return callback, and cancel also tells the hook to stop.
 */
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.buffs;
using yaga.code.game.combat.datatypes;
using yaga.code.game.combat.damagers;
using yaga.code.game.combat.moves;
using yaga.code.game.scriptableobjects.enemies;
using yaga.code.game.utils;
using UnityEngine;

namespace yaga.code.game.combat.moves
{
    internal class CM_ChortHook : CombatMoveScript
    {
        public LayerMask TargetLayer;

        public Buff BuffToBeApllied;

        /// <summary>
        /// The hook from the latest spawn; its callbacks point back at this move.
        /// </summary>
        private DMG_ChortHook grapplingHook;

        /// <summary>
        /// Cleared at move start so a target from an earlier use is not consumed.
        /// </summary>
        private Entity hookTarget;

        public override void OnCombatMoveStart()
        {
            base.OnCombatMoveStart();
            hookTarget = null;
        }

        public override void OnAnimationEvent(string animationName, string eventName,
            float floatParam, int intParam, string stringParam)
        {
            base.OnAnimationEvent(animationName, eventName, floatParam, intParam,
                stringParam);
            if (animationName == Strings.Animations.ChortHookPullStart &&
                eventName == Strings.AnimationEvents.Complete)
            {
                StartLoop();
                SpawnDamager();
            }
        }

        private void StartLoop()
        {
            ChangeEntityAnimation(Strings.Animations.ChortHookPullLoop, true);
            
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
        }

        private void OnTargetReached(Entity target)
        {
            hookTarget = target;
        }

        /// <summary>
        /// The loop ends first; only a target still alive when the hook comes back is consumed.
        /// </summary>
        private void OnHookReturned()
        {
            EndLoop();
            if (hookTarget && hookTarget.IsDead == false) 
            {
                ChangeEntityAnimation(Strings.Animations.Heal, false);

                var holder = sourceEntity.GetComponent<BuffHolder>();
                holder.AddBuff(BuffToBeApllied);
                var deathSequence = hookTarget.GetComponent<CharacterStats>();
                // The kill goes through the target's CharacterStats; without one the buff is still
                // applied but the target is not killed.
                if (deathSequence)
                {
                    deathSequence.ForceKillEnemy();
                }
            }
        }

        private void EndLoop()
        {
            // Keeps the end animation from restarting if it is already playing.
            if (state.CurrentAnimationName == Strings.Animations.ChortHookPullEnd)
            {
                return;
            }
            ChangeEntityAnimation(Strings.Animations.ChortHookPullEnd, false);
        }

        public override void OnCanceled()
        {
            base.OnCanceled();
            if (grapplingHook)
            {
                // Unsubscribing before notifying the hook means a later return can't end the loop
                // or consume a target after the cancel.
                grapplingHook.OnHookReturned -= OnHookReturned;
                grapplingHook.OnMoveCanceled();
            }
        }

        public override void OnCombatMoveEnd()
        {
            if (grapplingHook)
            {
                grapplingHook.OnHookReturned -= OnHookReturned;
            }

            base.OnCombatMoveEnd();
        }

        private void SpawnDamager()
        {
            // Without a target the loop ends and no hook is spawned.
            if (state.CurrentTarget == null)
            {
                EndLoop();
                return;
            }

            var damagerId = Globals.Content.Damagers.GetById("ChortGraplingHook");

            var go = damagerId.Spawn(transform);

            grapplingHook = go.GetComponent<DMG_ChortHook>();
          
            var damager = GetComponent<Damager>();

            // The hook starts at the source offset by the chain hand offset in the damager data.
            go.transform.position = sourceEntity.transform.position +
                                    (Vector3) damager.DamagerData.GrapplingHookChainHandOffset;

            grapplingHook.OnTargetReached += OnTargetReached;
            grapplingHook.OnHookReturned += OnHookReturned;
            
            // Needs a current target; it is checked before the hook is spawned.
            var targetDir = (Vector2) (state.CurrentTarget.transform.position - go.transform.position);
            var attackValues = CombatRules.ComputeAttackValues(entity, damager, null);
            grapplingHook.SetProperties(damager.DamagerData, attackValues, new CombatMoveInstanceData(), 1.0f);
            // Aimed with the normalized direction from the hook's start to the target, restricted
            // to TargetLayer.
            grapplingHook.Configure(sourceEntity, new CombatMoveData(), targetDir.normalized, TargetLayer, state.CurrentTarget);
        }
    }
}
