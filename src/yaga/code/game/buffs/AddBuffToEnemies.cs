/*
 * Applies a buff to buff holders around the target once, at the moment this effect is applied,
 * with a per-collider chance and optional visual effects. All work happens inside OnApply, so
 * later movement of the target adds nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    internal class AddBuffToEnemies : BuffEffect
    {
        public float                EffectRadius   = 5f;
        public LayerMask            CollisionLayer;
        public Buff                 BuffToApply;
        public List<GameObject>     VFX;
        
        [Range(0, 1)] public float  BuffProbability = 1f;
        
        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            // Only colliders on CollisionLayer within EffectRadius of the target's current
            // position are considered.
            var allCols = Physics2D.OverlapCircleAll(buffTarget.transform.position, EffectRadius, CollisionLayer);

            if (allCols.Length > 0)
            {
                foreach (var col in allCols)
                {
                    var  buffHolder = col.GetComponent<BuffHolder>();
            
                    // One roll per collider: BuffProbability 0.5 gives each holder about even
                    // odds, and 0 gives none.
                    if (buffHolder && Random.Range(0f, 1f) < BuffProbability)
                    {
                        buffHolder.AddBuff(BuffToApply);
                        
                        foreach (var vfx in VFX)
                        {
                            vfx.Spawn(buffHolder.transform);
                        }
                    }
                }
            }
        }
    }
}
