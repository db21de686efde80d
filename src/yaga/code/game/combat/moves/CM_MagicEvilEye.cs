/*
 * On the configured animation event, finds enemies on EnemyLayer within Radius through
 * YagaPhysics.GetAllEnemies, picks the one nearest the source, and adds every buff in BuffsToAdd
 * to it with BuffLifetime. Nothing is applied if no enemy is found or the chosen target has no
 * BuffHolder.
 */
using System.Collections.Generic;
using yaga.code.game;
using UnityEngine;
using yaga.code.game.combat.datatypes;
using yaga.code.game.utils;
using yaga.code.game.buffs;

namespace yaga.code.game.combat.moves
{
    public class CM_MagicEvilEye : CombatMoveScript
    {
        [Strings.YagaProperty(typeof(Strings.AnimationEvents))]
        public string EventName;

        [Header("Search radius for enemies")]
        public float Radius = 10.0f;
        public float BuffLifetime = 10.0f;
        public LayerMask EnemyLayer;

        public List<Buff> BuffsToAdd;

        public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
        {
            base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);
            if(eventName != this.EventName)
            {
                return;
            }

            int totalEnemies;
            // The loop reads only the first totalEnemies entries of the returned array.
            Collider2D[] hits = YagaPhysics.GetAllEnemies(this.sourceEntity.transform.position, this.Radius, this.EnemyLayer, out totalEnemies);

            GameObject target = null;
            float distance = 0.0f;
            for (int i = 0; i < totalEnemies; ++i)
            {
                Collider2D hit = hits[i];

                // The first hit seeds the search. Because the comparison is strict, ties keep the
                // earlier hit: for distances of 4, 2 and 2, the second hit wins.
                if(target == null)
                {
                    target = hit.gameObject;
                    distance = Vector2.Distance(this.sourceEntity.transform.position, hit.transform.position);
                    continue;
                }

                var dist = Vector2.Distance(this.sourceEntity.transform.position, hit.transform.position);
                if (dist < distance)
                {
                    distance = dist;
                    target = hit.gameObject;
                }
            }

            if(target != null)
            {
                BuffHolder holder = target.GetComponent<BuffHolder>();
                // Only the nearest enemy is tried, so if it lacks a BuffHolder, no fallback to
                // another enemy occurs.
                if(holder != null)
                {
                    foreach (Buff buff in BuffsToAdd)
                    {
                        // Each buff is added with BuffLifetime as its lifetime argument, 10 by
                        // default.
                        holder.AddBuff(buff,null, BuffLifetime);
                    }
                }
            }
   
        }

        
    }

}
