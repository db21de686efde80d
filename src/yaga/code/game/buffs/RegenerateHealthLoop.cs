/*
 * Variant of RegenerateHealth that keeps the visual effect it spawns and recycles it when healing
 * stops. OnApply repeats the base setup but stores the spawned effect, and it does not call the
 * base OnApply. Update handling recycles the effect when the pool is spent, the stats are missing,
 * or willpower plus stamina is zero, then heals through the base handler. OnRemoved recycles the
 * effect if it is still held.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    [AddComponentMenu("Yaga/Buffs/Buff - Regenerate Health Loop")]
    class RegenerateHealthLoop : RegenerateHealth
    {
        private GameObject spawnedVFX;
        public override void OnBuffEvent(BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
        {
            // Recycles when healing is used up, stats are missing, or willpower plus stamina is
            // zero. Only recycles a spawned VFX, and only once.
            if (Amount == 0 || stats == null || ((stats.CurrentWillpower + stats.CurrentStamina) == 0))
            {
                if (spawnedVFX)
                {
                    spawnedVFX.Recycle();
                    spawnedVFX = null;
                }
            }
            base.OnBuffEvent(eventId, buffTarget, other);
        }

        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            YagaAudioHelper.TryPlaySoundWithID(SFXSoundID, buffTarget.gameObject, true);

            if (VFX)
            {
                spawnedVFX = VFX.Spawn(buffTarget.transform);
            }
            stats = buffTarget.GetComponent<CharacterStats>();
            buff = GetComponent<Buff>();
            time = buff.Lifetime;

            // idealRate is derived as in the base class: the whole Amount when the lifetime is
            // zero, otherwise Amount divided by the lifetime in seconds.
            if (time == 0)
            {
                idealRate = Amount;
            }
            else
            {
                idealRate = Amount / time;
            }
        }
        public override void OnRemoved(Entity buffTarget)
        {
            if (spawnedVFX)
            {
                spawnedVFX.Recycle();
            }
            base.OnRemoved(buffTarget);
        }
    }
}
