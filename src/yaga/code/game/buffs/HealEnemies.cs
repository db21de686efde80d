/*
 * Heals nearby characters once, when the buff is applied. It gathers every collider within
 * EffectRadius on CollisionLayer. Each collider whose object has CharacterStats and is not the
 * buff target gets a HealthRegenerated event and the VFX, optionally only when its entity has one
 * of EnemyTags. The amount is a share of MaxWillpower, spread over HealthRegenerationRate.
 */
using UnityEngine;
using System.Collections.Generic;
using yaga.code.engine;
using yaga.code.game.content;
using yaga.code.game.utils;
using yaga.code.game.behaviours;
using static yaga.code.game.Strings;

namespace yaga.code.game.buffs
{
    class HealEnemies : BuffEffect
    {
        [Range(0f, 1f)]
        public float HealthRegenerationPercent = 0.10f;
        /// <summary>
        /// Used as the Duration of the posted regeneration event.
        /// </summary>
        public float HealthRegenerationRate = 0.5f;
        public bool UseTagsToGetEnemy;
        public TagList EnemyTags;
        public LayerMask CollisionLayer;
        public float EffectRadius = 5f;
        public List<GameObject> VFX;
        public HealEnemies()
        {
        }

        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            Collider2D[] enemiesCollider = Physics2D.OverlapCircleAll(buffTarget.transform.position, EffectRadius, CollisionLayer);
            if(enemiesCollider.Length > 0)
            {
                foreach(var col in enemiesCollider)
                {
                    Entity entity = col.GetComponent<Entity>();
                    CharacterStats stats = col.GetComponent<CharacterStats>();
                    // The holder itself is skipped.
                    if (entity != buffTarget && stats)
                    {
                        // The tag filter applies only when UseTagsToGetEnemy is set, and targets
                        // without any of EnemyTags are skipped.
                        if(UseTagsToGetEnemy && !entity.Tags.HasAny(EnemyTags))
                        {
                            continue;
                        }
                        // For example, 200 MaxWillpower at 0.10 heals 20.
                        float heal = stats[Stat.MaxWillpower] * HealthRegenerationPercent;
                        entity.PostSelfEvent((int)YagaEvents.HealthRegenerated, new HealthRegenerationEventArgs() { HealthRegenerated = heal, Duration = HealthRegenerationRate});
                        // Each listed VFX prefab is spawned under every healed entity.
                        foreach (var vfx in VFX)
                        {
                            vfx.Spawn(entity.transform);
                        }
                    }
                }
            }
        }
    }
}
