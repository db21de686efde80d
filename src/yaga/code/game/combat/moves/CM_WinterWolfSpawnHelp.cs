/*
 * Summons a minion near the source entity when the configured animation event fires. SpawnRoutine
 * picks a free spot and shows a puff VFX there. After 0.4 seconds it spawns the minion at the same
 * spot, under the source's parent, and registers it with the source's WinterWolfBehaviour. If the
 * minion has an EntityDeath component, its XP award and loot drop are turned off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.combat.datatypes;
using yaga.code.game.utils;

namespace yaga.code.game.combat.moves
{
    class CM_WinterWolfSpawnHelp : CombatMoveScript
    {
        [Strings.YagaProperty(typeof(Strings.AnimationEvents), "Values")] public string AnimationEvent;
        public LayerMask CollisionLayer;
        public GameObject VFXPuff = null;
        public GameObject Minion;
        private Vector2 minionSpawnLocation;
        
        public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
        {
            if (eventName == AnimationEvent)
            {
                StartCoroutine("SpawnRoutine");
            }
        }

        /// <summary>
        /// Tries up to 10 random points offset from the source by YagaMath.RandomOnUnitCircle2(1f).
        /// It returns the first point whose 0.5-radius circle overlaps nothing on CollisionLayer.
        /// If all 10 points are blocked, the source's own position is used.
        /// </summary>
        private Vector2 GetWeaponSpawnLocation()
        {
            for (int i = 0; i < 10; ++i)
            {
                Vector2 offset = YagaMath.RandomOnUnitCircle2(1f);
                Vector2 testLoc = (Vector2)sourceEntity.transform.position + offset;
                Collider2D[] hits = Physics2D.OverlapCircleAll(testLoc, 0.5f, CollisionLayer);
                if (hits.Length == 0)
                {
                    return testLoc;
                }
            }
            return (Vector2)sourceEntity.transform.position;
        }
        
        private IEnumerator SpawnRoutine()
        {
            Vector2 spawnPos = GetWeaponSpawnLocation();
            GameObject vfxGO = VFXPuff.Spawn();
            vfxGO.transform.position = spawnPos;

            yield return new WaitForSeconds(0.4f);
            GameObject minionGO = Minion.Spawn();
            minionGO.transform.position = spawnPos;
            minionGO.transform.SetParent(sourceEntity.transform.parent);
            sourceEntity.GetComponent<WinterWolfBehaviour>().AddMinion(minionGO);
            EntityDeath ed = minionGO.GetComponent<EntityDeath>();
            if (ed)
            {
                ed.AwardXP = false;
                ed.DropLoot = null;
            }
        }
    }
}
