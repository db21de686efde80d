/*
 * A parry move that holds its loop animation while the player's damage objects keep arriving
 * nearby. After the start animation completes, the loop begins with a 0.4 second window. Each
 * update during the loop counts the window down and scans the Damager layer within ParryDistance.
 * Finding a damager whose AttackData source is tagged "ivan" refills the window and turns the
 * source toward it. When the window runs out, the end animation is requested.
 */
using UnityEngine;
using yaga.code.game.utils;
using yaga.code.game.combat.datatypes;
using yaga.code.game.components.attackdata;

namespace yaga.code.game.combat.moves
{
    class CM_MinionSmarterParry : CombatMoveScript
    {
        float delay;
        Collider2D[] hits;

        public float ParryDistance = 2f;
        public string AnimParryStart;
        public string AnimParryLoop;
        public string AnimParryEnd;

        public override void OnCombatMoveStart()
        {
            base.OnCombatMoveStart();
            // The 10-slot buffer is allocated per cast, and only the first 10 overlaps returned
            // are examined.
            hits = new Collider2D[10];
        }

        public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
        {
            base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);

            if (animationName == AnimParryStart && eventName == Strings.AnimationEvents.Complete)
            {
                this.StartLoop();
            }
        }

        void StartLoop()
        {
            ChangeEntityAnimation(AnimParryLoop, true);
            this.delay = 0.4f;
        }

        public override void OnUpdate()
        {
            base.OnUpdate();

            // Nothing runs outside the loop animation, including before the start animation
            // completes.
            if (state.CurrentAnimationName != AnimParryLoop)
            {
                return;
            }
            
            if (delay > 0)
            {
                delay -= YagaTime.GetElapsedGameTime(sourceEntity);
                // The mask keeps only the layer named "Damager".
                int hitCount = Physics2D.OverlapCircleNonAlloc(sourceEntity.transform.position, this.ParryDistance, hits, 1 << LayerMask.NameToLayer("Damager"));
                bool ivanDamagerFound = false;
                Transform ivanDamager = null;
                for (int i = 0; i < hitCount; i++)
                {
                    var hit = hits[i];
                    if (hit == null || hit.transform == null)
                    {
                        continue;
                    }

                    var damager = hit.GetComponent<AttackData>();

                    if (damager == null)
                    {
                        continue;
                    }

                    var isIvan = damager.SourceEntity.HasTag("ivan");
                    if (!isIvan)
                    {
                        continue;
                    }

                    ivanDamagerFound = true;
                    ivanDamager = hit.transform;
                    // The first qualifying damager in buffer order is used, not the nearest one.
                    break;
                }

                if (ivanDamagerFound)
                {
                    //keep delay between parries
                    delay = 0.4f;
                    TryToFaceDamager(ivanDamager);
                }
            }
            else
            {
                this.EndLoop();
            }
        }

        void TryToFaceDamager(Transform damager)
        {
            Vector3 directionToDamager = damager.position - sourceEntity.transform.position;

            // Facing is requested by setting the normalized direction as movement input rather
            // than by rotating the transform.
            movementData.InputDirection = directionToDamager.normalized;
        }

        void EndLoop()
        {
            // The end animation is requested without looping once the delay has reached zero or
            // below.
            ChangeEntityAnimation(AnimParryEnd, false);
        }
    }
}
