/*
 * Buff effect that heals its holder in one of two ways: continuously at Amount per second, or as a
 * fixed pool of Amount spread over the buff's lifetime. OnApply plays the sound, spawns the visual
 * effect, caches the stats and the Buff, and derives idealRate from the lifetime. Updates then
 * heal the holder. In pool mode they also spend Amount, until CheckExpired sees it at or below
 * zero. Subclasses reuse the protected fields.
 */
using FMODUnity;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    [AddComponentMenu("Yaga/Buffs/Buff - Regenerate Health")]
    class RegenerateHealth : BuffEffect
    {
        /// <summary>
        /// When true, Amount is a heal rate and is never spent, so this effect reports expiry only
        /// if Amount starts at or below zero.
        /// </summary>
        public bool ApplyPerSecond;
        public float Amount = 1f;

        [EventRef]
        public string SFXSoundID;
        public GameObject VFX;


        protected CharacterStats stats;
        protected Buff buff;
        protected float time;
        protected float idealRate;

        public override void OnBuffEvent(BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
        {
            if (eventId == BuffEvent.Update)
            {
                if (ApplyPerSecond)
                {
                    stats.HealUp(Amount * buffTarget.GetElapsedGameTime());
                }
                else
                {
                    // A zero lifetime heals the whole pool at once. Otherwise each update heals
                    // idealRate times the elapsed time: a pool of 10 over a 5 second lifetime
                    // heals 2 per second.
                    if (time == 0)
                    {
                        ApplyHeal(Amount);
                        Amount = 0;
                    }
                    else
                    {
                        var h = idealRate * buffTarget.GetElapsedGameTime();
                        ApplyHeal(h);
                        Amount -= h;
                    }
                }
            }
            base.OnBuffEvent(eventId, buffTarget, other);
        }

        private void ApplyHeal(float h)
        {
            if (h > 0)
                stats.HealUp(h);
        }

        public override bool CheckExpired()
        {
            return Amount <= 0;
        }
        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            YagaAudioHelper.TryPlaySoundWithID(SFXSoundID, buffTarget.gameObject, true);

            if (VFX)
            {
                VFX.Spawn(buffTarget.transform);
            }
            stats = buffTarget.GetComponent<CharacterStats>();
            buff = GetComponent<Buff>();
            time = buff.Lifetime;

            if (time == 0)
            {
                idealRate = Amount;
            }
            else
            {
                idealRate = Amount / time;
            }
            base.OnApply(buffTarget, buffDuration);
        }
        public override void OnRemoved(Entity buffTarget)
        {
            stats = null;
            base.OnRemoved(buffTarget);
        }
    }
}
