/*
 * On apply, picks one collider at random within EffectRadius on CollisionLayer and spawns the VFX
 * at it. It then deals pure damage equal to that target's own max willpower.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.combat;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    /// <summary>
    /// Deals pure damage equal to its max willpower to one random enemy within range.
    /// </summary>
    [AddComponentMenu("Yaga/Buffs/Buff - Damage others when hit")]
    class KillRandomEnemies : BuffEffect
    {
        public float EffectRadius = 30;
        public GameObject VFX;
        public LayerMask CollisionLayer;

        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            var hits = Physics2D.OverlapCircleAll(buffTarget.transform.position, EffectRadius, this.CollisionLayer);
            if (hits.Length > 0)
            {
                // Random.Range with int arguments excludes the upper bound, so the index runs from
                // 0 to hits.Length - 1; with one hit it is always 0.
                int index = Random.Range(0, hits.Length);
                var entity = hits[index];
                var entityStats = entity.GetComponent<Entity>();
                var entitycs = entity.GetComponent<CharacterStats>();
                VFX.Spawn(entity.transform.position);
                CombatRules.DealPureDamage(buffTarget, entityStats, entitycs[Stat.MaxWillpower]);
            }
            base.OnApply(buffTarget, buffDuration);
        }
    }
}
