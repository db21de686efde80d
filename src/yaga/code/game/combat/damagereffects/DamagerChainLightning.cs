/*
 * Implements a bouncing lightning hit. The struck entity gets a ball effect, then a coroutine zaps
 * every not-yet-hit entity within Range of it, one per frame, and continues the chain from the
 * closest of those. Damage shrinks by DamageReduction after each zap. The coroutine runs on a new
 * CoroutineHolder object, which is destroyed when the bounce limit is reached or the outermost
 * step finishes. One list of hit transforms is passed through the whole chain, so an entity is
 * zapped at most once per Apply.
 */
using yaga.code.engine;
using System.Collections;
using System.Collections.Generic;
using yaga;
using yaga.code.game.behaviours;
using yaga.code.game.combat.datatypes;
using yaga.code.game.components.attackdata;
using yaga.code.game.user_data;
using yaga.code.game.utils;
using yaga.code.ui;
using UnityEngine;

namespace yaga.code.game.combat.damagereffects
{
    [CreateAssetMenu(menuName = "Yaga/Damager Effects/Chain Lightning")]
    class DamagerChainLightning : DamagerEffect
    {
        [Header("VFX")]
        public GameObject LightningBall;
        public GameObject LightningArc;

        [Header("Damage doesn by chain arc")]
        public float Damage = 5;
        [Header("Search readius for nearby enemies")]
        public float Range = 5;
        [Header("Max number of bounces from first entity hit")]
        public int MaxNumberOfBounces = 5;
        [Header("Damage is multiplied by this value after each attack")]
        public float DamageReduction = 0.9f;

        public override void Apply(Entity target, AttackData attackData, Vector2 direction, AttackValues damageValues)
        {
            // A throwaway GameObject hosts the coroutine because this effect is an asset rather
            // than a scene component, and ZapTargets destroys it at the end.
            var holderObj = new GameObject("zapHolder");
            var holder = holderObj.AddComponent<CoroutineHolder>();


            // Seeding the list with the first target keeps the chain from zapping the entity that
            // was struck directly.
            var ignoreTargetsTransform = new List<Transform>();
            ignoreTargetsTransform.Add(target.transform);
            SpawnLightningBallVFX(target.transform);
            holder.StartCoroutine(ZapTargets(holder, target.transform, Damage, bounce: 0, ignoreTargetsTransform, attackData));
        }

        /// <summary>
        /// Each call zaps all unhit targets around root, then recurses once from the closest of
        /// them. bounce counts every entity zapped across the whole chain, not chain steps.
        /// Recursive calls get a null holder, so only the outermost call destroys it.
        /// </summary>
        private IEnumerator ZapTargets(CoroutineHolder holder, Transform root, float damage, int bounce, List<Transform> previousHits, AttackData attackData)
        {
            if(root == null)
            {   yield break;   }

            var rootPos = root.transform.position;

            // Guards a recursive step that starts with the limit already reached.
            if(bounce >= MaxNumberOfBounces)
                yield break;

            var minDistance = float.MaxValue;
            Transform closestEnemy = null;

            // Find nearby enemies
            var nearbyTargets = Globals.Instance.TargetSelection.GetAllTargetsRaycasts(rootPos, Range);
            
            // The bad-luck trigger fires whenever anything is in range, even if every entity found
            // was already hit.
            if (nearbyTargets.Length > 0) 
            {
                YagaEventsHelper.TryTriggerBadLuck(attackData.SourceEntity, PlayerBadLuckController.BadLuckTriggerType.HammerEffect);
            }

            foreach (var target in nearbyTargets)
            {
                if (target.transform == null)
                {    continue;    }
                var pos = target.transform.position;

                if(previousHits.Contains(target.transform))
                {    continue;    }

                // Points from the target back toward root and is used as the hit direction.
                var dir = (rootPos - pos).normalized;

                var targetEnt = target.transform.GetComponent<Entity>();
                CombatRules.DealPureDamage(attackData.SourceEntity, targetEnt, damage, dir, pointOfContact: default, false);
                // Falloff applies per zap, not per chain step. With Damage 5 and DamageReduction
                // 0.9, the first, second and third entities take 5, 4.5 and 4.05.
                damage *= DamageReduction;

                SpawnLightningBallVFX(target.transform);
                SpawnLightningArcVFX(rootPos, pos); // root -> target

                previousHits.Add(target.transform);

                bounce++;

                // With MaxNumberOfBounces 5, the fifth entity zapped anywhere in the chain ends
                // everything at once, even in the middle of this loop.
                if(bounce == MaxNumberOfBounces)
                {
                    if(holder)
                    {    Destroy(holder.gameObject);    }
                    yield break;
                }

                // The closest entity zapped in this step becomes the root of the next step.
                var dist = YagaMath.IsometricDistanceHack(pos, rootPos);

                if(dist < minDistance)
                {
                    minDistance = dist;
                    closestEnemy = target.transform;
                }

                // Spreads the zaps over frames, one entity per frame.
                yield return null;
            }

            if (closestEnemy != null)
            {
                // Yielding the nested enumerator makes Unity run the whole next step before this
                // call resumes and destroys the holder.
                yield return ZapTargets(null, closestEnemy, damage, bounce, previousHits, attackData);
            }

            if(holder)
            {
                Destroy(holder.gameObject);
            }
        }

        private void SpawnLightningBallVFX(Transform source)
        {
            if (source == null)
            {    return;    }

            LightningBall.SpawnAsVFX(source);
        }

        private void SpawnLightningArcVFX(Vector3 source, Vector3 destination)
        {
            var arc = LightningArc.Spawn(destination);

            // The arc sits at the destination, is turned so its local x-axis points back at
            // source, and is stretched to half the distance. Source (4,0) and destination (0,0)
            // give angle 0 and x scale 2.
            var diff = source - destination;
            var mag = diff.magnitude;
            var dir = diff.normalized;

            var angleRad = Mathf.Atan2(dir.y, dir.x);
            var angleDeg = angleRad * Mathf.Rad2Deg;

            arc.transform.rotation = Quaternion.AngleAxis(angleDeg, Vector3.forward);
            arc.transform.localScale = new Vector3(mag / 2, 1, 1);
        }

    }
}
