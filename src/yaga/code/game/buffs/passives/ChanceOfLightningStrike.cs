/*
 * On each hit against the buff target, rolls ChanceToKill on a 0 to 100 scale. On success, spawns
 * the lightning strike prefab at the other entity of the hit, provided it has CharacterStats.
 */
using UnityEngine;
using yaga.code.game.behaviours;
using yaga.code.game.utils;

namespace yaga.code.game.buffs.passives
{
    [AddComponentMenu("Yaga/Buffs/Buff - Lightning Strike")]
    class ChanceOfLightningStrike : BuffEffect
    {
        [Range(0, 100)] public float ChanceToKill = 1f;
        public GameObject LighningStrike;

        public override void OnBuffEvent(global::BuffEvent eventId, engine.Entity buffTarget, engine.Entity other = null, engine.HitResultsEventArgs hitResults = null)
        {
            // Base handling runs for every event, with the hit results passed as null.
            base.OnBuffEvent(eventId, buffTarget, other, null);

            if (eventId == BuffEvent.WasHit)
            {
                // With the default of 1, about one hit in a hundred triggers a strike.
                if (!MathHelpers.Chance100(ChanceToKill))
                    return;

                var hitEntityStats = other.GetComponent<CharacterStats>();

                if (hitEntityStats)
                {
                    LighningStrike.Spawn(hitEntityStats.transform.position);
                }
            }
        }
    }
}
