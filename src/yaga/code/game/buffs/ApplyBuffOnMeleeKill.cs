/*
 * When the buff target kills another entity with a melee hit, this adds BuffToAdd to the target
 * through its BuffHolder, using BuffDuration as the duration.
 */
using UnityEngine;
using yaga.code.game.user_data;

namespace yaga.code.game.buffs
{
    [AddComponentMenu("Yaga/Buffs/Buff - Apply buff")]
    class ApplyBuffOnMeleeKill : BuffEffect
    {
        public Buff BuffToAdd;

        public float BuffDuration = 3f;

        public override void OnBuffEvent(global::BuffEvent eventId, engine.Entity buffTarget, engine.Entity other = null, engine.HitResultsEventArgs hitResults = null)
        {
            // Kills reported without hit results are skipped because the melee check needs them. A
            // target without a BuffHolder gets nothing.
            if (eventId == BuffEvent.HasKilledOther && hitResults != null)
            {
                if (hitResults.IsMelee)
                {
                    var buffHolder = buffTarget.GetComponent<BuffHolder>();

                    if (buffHolder)
                    {
                        buffHolder.AddBuff(BuffToAdd, null, BuffDuration);
                    }
                }
            }

            // Base handling runs for every event, with the hit results passed as null.
            base.OnBuffEvent(eventId, buffTarget, other, null);
        }
    }
}
