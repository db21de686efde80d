/*
 * Implements a one-step forking lightning hit. From the struck entity, targets in a radius are
 * gathered and a subset of them chosen by RandomTopX. Each chosen target takes the same pure
 * damage, with a ball and an arc effect. A critical roll against the attack's critical chance
 * switches to the wider critical radius and larger target count. Unlike the chain version,
 * everything happens in a single call with no coroutine or falloff.
 */
using yaga.code.engine;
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
    [CreateAssetMenu(menuName = "Yaga/Damager Effects/Fork Lightning")]
    class DamagerForkLightning : DamagerEffect
    {
        [Header("VFX")]
        public GameObject LightningBall;
        public GameObject LightningArc;

        [Header("Damage Mods")]
        public float DamageMultiplier = 5;
        public float DamageBonus = 5;

        [Header("Spread")]
        public float Range = 5;
        public int Targets = 2;

        [Header("Critical Spread")]
        public float CriticalRange = 10;
        public int CriticalTargets = 5;

        /// <summary>
        /// A public list stored on the asset and reused as a scratch buffer, so its contents are
        /// replaced by every Apply of this asset.
        /// </summary>
        public List<Entity> NearbyTargets;

        public override void Apply(Entity target, AttackData attackData, Vector2 direction, AttackValues damageValues)
        {
            // Scales the attack's computed damage and then adds a flat bonus. A computed damage of
            // 10 with the defaults 5 and 5 gives 55.
            var computedDamage = (damageValues.ComputedDamage * DamageMultiplier) + DamageBonus;
            // The crit roll here is separate from any crit roll the main hit makes, so the fork
            // can spread wide on a hit that was not critical.
            var isCritical = MathHelpers.Chance100(damageValues.CriticalChance);
            SpawnLightningBallVFX(target.transform);
            ZapTargets(target, computedDamage, range: isCritical ? CriticalRange : Range, targetsCount: isCritical ? CriticalTargets : Targets, attackData);
        }

        private void ZapTargets(Entity root, float damage, float range, int targetsCount, AttackData attackData)
        {
            if (root == null)
            {    return;    }

            // The list may be null on a fresh asset, so it is created on first use.
            if(NearbyTargets == null)
            {
                NearbyTargets = new List<Entity>();
            }

            // Clearing drops targets left over from the previous Apply.
            NearbyTargets.Clear();

            var rootPos = root.transform.position;

            // Find nearby enemies
            var nearbyTargets = Globals.Instance.TargetSelection.GetAllTargetsRaycasts(rootPos, range);
            // Only entries without a transform or an Entity component are skipped. Neither
            // distance nor the struck entity itself is filtered out here.
            foreach(var target in nearbyTargets)
            {
                if (target.transform == null)
                {    continue;    }
                var ent = target.transform.GetComponent<Entity>();

                if (ent == null) 
                {    continue;    }

                NearbyTargets.Add(ent);
            }

            // At most targetsCount entities are zapped, chosen by RandomTopX.
            var closestTargets = NearbyTargets.RandomTopX(targetsCount);

            if(closestTargets.Count > 0)
            {
                YagaEventsHelper.TryTriggerBadLuck(attackData.SourceEntity, PlayerBadLuckController.BadLuckTriggerType.HammerEffect);
            }

            foreach (var closestTarget in closestTargets)
            {
                if (closestTarget == null)
                {    continue;    }

                // Points from root toward the target and is not normalised, so its length is the
                // distance.
                var dir = (closestTarget.transform.position - rootPos);

                SpawnLightningBallVFX(closestTarget.transform);
                SpawnLightningArcVFX(rootPos, closestTarget.transform.position);
                CombatRules.DealPureDamage(attackData.SourceEntity, closestTarget, damage, dir, pointOfContact: default, false);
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
