/*
 * Summons a minion near the caster when the configured animation event fires. A coroutine picks a
 * spot and shows a puff effect there, then waits 0.4 seconds. It then spawns the minion at the
 * same spot under the caster's parent, registers it with PsoglavWifeBehaviour, and turns off its
 * XP and loot rewards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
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
    internal class CM_PsoglavWifeSpawnMinionAroundSelf : CombatMoveScript
    {
        [YagaProperty("yaga.code.game.Strings+AnimationEvents.Values")]
        public string AnimationEvent = null;
        public LayerMask CollisionLayer;
        public GameObject VFXPuff;
        public GameObject Minion;

        private Vector2 minionSpawnLocation;

        public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
        {
            if (eventName == AnimationEvent)
            {
                // The coroutine is started by name, so this string must match the SpawnRoutine
                // method name.
                StartCoroutine("SpawnRoutine");
            }
        }

        private Vector2 GetWeaponSpawnLocation()
        {
            int num = 0;
            // Up to 10 candidate points from YagaMath.RandomOnUnitCircle2(3f) around the caster
            // are tried. The first one with no CollisionLayer collider within 1 unit wins; if all
            // fail, the caster's own position is used.
            while (num < 10)
            {
                num++;
                Vector2 vector = (Vector2)sourceEntity.transform.position + YagaMath.RandomOnUnitCircle2(3f);
                Collider2D[] array = Physics2D.OverlapCircleAll(vector, 1f, CollisionLayer);
                if (array.Length == 0)
                {
                    return vector;
                }
            }
            return sourceEntity.transform.position;
        }

        private IEnumerator SpawnRoutine()
        {
            // Chosen before the wait, so the puff and the minion share one position.
            Vector2 spawnPos = GetWeaponSpawnLocation();
            var vfxGO = VFXPuff.Spawn();
            vfxGO.transform.position = spawnPos;

            yield return new WaitForSeconds(0.4f);
            var minionGO = Minion.Spawn();
            minionGO.transform.position = spawnPos;
            minionGO.transform.SetParent(sourceEntity.transform.parent);
            var psoglavWifeBehaviour = sourceEntity.GetComponent<PsoglavWifeBehaviour>();
            psoglavWifeBehaviour.AddMinion(minionGO);

            var entityDeath = minionGO.GetComponent<EntityDeath>();
            if ((bool)entityDeath)
            {
                entityDeath.AwardXP = false;
                entityDeath.DropLoot = null;
            }
        }
    }
}
