/*
 * Applies a stat modifier to the bearer only while an entity carrying TargetTag is within
 * ClosenessRange, checking once each CheckClosesnesInterval of game time. The isDuringEffect flag
 * records whether the modifier is in place, so each change of range adds or removes it once, keyed
 * by the buff's runtime id. Removing the buff drops the modifier whether or not it was active.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat;
using yaga.code.game.behaviours;
using yaga.code.game.user_data;
using yaga.code.game.utils;

namespace yaga.code.game.buffs.passives
{
    /// <summary>
    /// Applies a stat modifier while an entity with the given tag is within range
    /// </summary>
    [AddComponentMenu("Yaga/Buffs/Buff - Modify Stat when near an entity with given tag")]
    class ModifyStatWhenNearTag : BuffEffect
    {
        [Header("Stats")]
        public Stat AppliesTo;
        public float Multiplier = 1;
        public float Bonus = 0;
        [Header("Buff Stats")]
        public string TargetTag = "unclean";
        public float ClosenessRange = 5;
        [Header("Buff Stats")]
        public float CheckClosesnesInterval;
        public LayerMask TargetLayer;


        private float timelapse = 0;
        private bool isDuringEffect = false;
        private CharacterStats stats;
        private Collider2D[] hits;


        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);
            this.stats = buffTarget.GetComponent<CharacterStats>();
        }

        public override void OnBuffEvent(BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
        {
            if (eventId == BuffEvent.Update)
            {
                
                this.timelapse += YagaTime.GetElapsedGameTime(buffTarget);
                // Between checks the modifier stays as last decided, so entering or leaving range
                // can take up to one interval to register.
                if (this.timelapse >= CheckClosesnesInterval)
                {
                    this.timelapse = 0;
                    bool isInRange = CheckCollisions(buffTarget);
                    if (isInRange)
                    {
                        // Adding only on the transition into range keeps to one AddStatMod call
                        // per stay in range.
                        if (!isDuringEffect)
                        {
                            this.isDuringEffect = true;
                            this.stats.AddStatMod(this.RuntimeUniqueId, AppliesTo, Multiplier, Bonus);
                        }
                    }
                    else if (isDuringEffect)
                    {
                        isDuringEffect = false;
                        this.stats.RemoveStatMod(this.RuntimeUniqueId);

                    }
                }
            }
            base.OnBuffEvent(eventId, buffTarget, other);
        }

        public override void OnRemoved(Entity buffTarget)
        {
            buffTarget.GetComponent<CharacterStats>().RemoveStatMod(this.RuntimeUniqueId);
            base.OnRemoved(buffTarget);
        }

        private bool CheckCollisions(Entity buffTarget)
        {

            if(hits == null)
            {
                hits = new Collider2D[10];
            }
            // At most ten colliders are examined per check, so a tagged entity beyond the first
            // ten results is not seen.
            int count = Physics2D.OverlapCircleNonAlloc(buffTarget.transform.position, ClosenessRange, hits, TargetLayer);
            if(count > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    var hit = hits[i];
                    if (hit)
                    {
                        var hitEntity = hit.GetComponent<Entity>();
                        // Returns on the first tagged entity, so the number of tagged entities
                        // nearby makes no difference.
                        if (hitEntity != null && hitEntity.HasTag(TargetTag))
                            return true;
                    }
                    
                }
            }
            return false;
        }


    }
}
