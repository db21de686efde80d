/*
 * Rolls every on-hit status effect configured in an OnHitEffects asset against the hit entity,
 * with each roll independent so several can land on one hit. Each effect uses its powershot chance
 * when the attack is a powershot and its normal chance otherwise. A successful roll looks up the
 * effect's buff by id in the content library and adds it, along with that effect's secondary
 * buffs, to the target's BuffHolder. Stun instead posts a Stunned event and only uses the
 * BuffHolder for its secondary buffs.
 */
using yaga;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.buffs;
using yaga.code.game.combat.datatypes;
using yaga.code.game.components.attackdata;
using yaga.code.game.enemies.core.bosses;
using yaga.code.game.healing;
using yaga.code.game.utils;
using yaga.code.ui;
using UnityEngine;

namespace yaga.code.game.combat.damagereffects
{
    class DamagerOnHitEffects : DamagerEffect
    {
        public OnHitEffects OnHitEffects;

        public override void Apply(Entity target, AttackData attackData, Vector2 direction, AttackValues damageValues)
        {
            // Chances are percentages for Chance100. The nine rolls run in this order: poison,
            // fire, bleed, lightning, stun, enrage, confuse, befriend, fear.
            var chanceToPosion = attackData.Powershot ? OnHitEffects.ChanceToPosionPowershot : OnHitEffects.ChanceToPosion;
            TryToPoison(chanceToPosion, target);

            var chanceToSetOnFire = attackData.Powershot ? OnHitEffects.ChanceToSetOnFirePowershot : OnHitEffects.ChanceToSetOnFire;
            TryToSetOnFire(chanceToSetOnFire, target);

            var chanceToBleed = attackData.Powershot ? OnHitEffects.ChanceToBleedPowershot : OnHitEffects.ChanceToBleed;
            TryToBleed(chanceToBleed, target);

            var chanceToLightning = attackData.Powershot ? OnHitEffects.ChanceForChainLightningPowershot : OnHitEffects.ChanceToLightning;
            TryToLightning(chanceToLightning, target);

            var chanceToStun = attackData.Powershot ? OnHitEffects.ChanceToStunOnPowershot : OnHitEffects.ChanceToStun;
            // Stun is the only effect that also takes a duration, read from the same asset
            // whatever the attack type.
            TryToStun(chanceToStun, target, OnHitEffects.StunDuration);

            var chanceToEnrage = attackData.Powershot ? OnHitEffects.ChanceToEnrageOnPowershot : OnHitEffects.ChanceToEnrage;
            TryToEnrage(chanceToEnrage, target);

            var chanceToConfuse = attackData.Powershot ? OnHitEffects.ChanceToConfuseOnPowershot : OnHitEffects.ChanceToConfuse;
            TryToConfuse(chanceToConfuse, target);

            var chanceToBefriend = attackData.Powershot ? OnHitEffects.ChanceToBefriendOnPowershot : OnHitEffects.ChanceToBefriend;
            TryToBefriend(chanceToBefriend, target);

            var chanceToApplyFear = attackData.Powershot ? OnHitEffects.ChanceToApplyFearOnPowershot : OnHitEffects.ChanceToApplyFear;
            TryToApplyFear(chanceToApplyFear, target);

        }

        /// <summary>
        /// The Stunned event is posted even when the target has no BuffHolder. Only the secondary
        /// buffs depend on one.
        /// </summary>
        private void TryToStun(float chanceToStun, Entity target, float duration)
        {
            var chance = MathHelpers.Chance100(chanceToStun);

            if (!chance)
            {   return;   }

            target.PostSelfEvent((uint)GameEvents.Stunned, new StunnedEventArgs { Duration = duration });

            var holder = target.GetComponent<BuffHolder>();
            if (holder)
            {
                foreach (var item in OnHitEffects.StunSecondaryEffects)
                {
                    holder.AddBuff(item);
                }
            }

          
        }

        private void TryToPoison(float chanceToPosion, Entity target)
        {
            var chance = MathHelpers.Chance100(chanceToPosion);

            if (!chance)
            {   return;   }

            // The buff is fetched only after the roll succeeds, so a failed roll costs no lookup.
            var poisonDamage = Globals.Instance.ContentLibrary.Buffs.GetById("buff_poison_damage_over_time");

            var holder = target.GetComponent<BuffHolder>();

            // Targets without a BuffHolder get nothing, neither the main buff nor the secondary
            // ones.
            if(holder)
            {
                holder.AddBuff(poisonDamage);

                foreach (var item in OnHitEffects.PosionSecondaryEffects)
                {
                    holder.AddBuff(item);
                }
            }
        }

        private void TryToBleed(float chanceToBleed, Entity target)
        {
            var chance = MathHelpers.Chance100(chanceToBleed);

            if (!chance)
            {   return;   }

            // The same pattern as poison: roll, look up the buff by id, then add it and the bleed
            // secondary buffs if a BuffHolder exists.
            var bleedDamage = Globals.Instance.ContentLibrary.Buffs.GetById("buff_bleeding_damage_over_time");

            var holder = target.GetComponent<BuffHolder>();

            if (holder)
            {
                holder.AddBuff(bleedDamage);

                foreach (var item in OnHitEffects.BleedSecondaryEffects)
                {
                    holder.AddBuff(item);
                }
            }
        }

        private void TryToLightning(float chanceToLightning, Entity target)
        {
            var chance = MathHelpers.Chance100(chanceToLightning);

            if (!chance)
            {   return;   }

            // Adds the lightning damage-over-time buff, which is separate from the chain and fork
            // lightning effects.
            var lightning = Globals.Instance.ContentLibrary.Buffs.GetById("buff_lightning_damage_over_time");
            var holder = target.GetComponent<BuffHolder>();

            if (holder)
            {
                holder.AddBuff(lightning);

                foreach (var item in OnHitEffects.LightningSecondaryEffects)
                {
                    holder.AddBuff(item);
                }
            }
        }

        private void TryToSetOnFire(float chanceToSetOnFire, Entity target)
        {
            var chance = MathHelpers.Chance100(chanceToSetOnFire);

            if (!chance)
            {   return;   }

            // Adds the fire damage-over-time buff first, then the fire secondary buffs.
            var fire = Globals.Instance.ContentLibrary.Buffs.GetById("buff_fire_damage_over_time");
            var holder = target.GetComponent<BuffHolder>();

            if (holder)
            {
                holder.AddBuff(fire);

                foreach (var item in OnHitEffects.SetOnFireSecondaryEffects)
                {
                    holder.AddBuff(item);
                }
            }
        }

        private void TryToEnrage(float chanceToToEnrage, Entity target)
        {
            var chance = MathHelpers.Chance100(chanceToToEnrage);

            if (!chance)
            {   return;   }

            // Enrage, confuse, befriend and fear follow the same roll, lookup and add steps, each
            // with its own buff id and secondary list.
            var enrage = Globals.Instance.ContentLibrary.Buffs.GetById("buff_enraged");
            var holder = target.GetComponent<BuffHolder>();

            if (holder)
            {
                holder.AddBuff(enrage);

                foreach (var item in OnHitEffects.EnrageSecondaryEffects)
                {
                    holder.AddBuff(item);
                }
            }
        }

        private void TryToConfuse(float chanceToConfuse, Entity target)
        {
            var chance = MathHelpers.Chance100(chanceToConfuse);

            if (!chance)
            {   return;   }

            var buff = Globals.Instance.ContentLibrary.Buffs.GetById("buff_confuse");
            var holder = target.GetComponent<BuffHolder>();

            if (holder)
            {
                holder.AddBuff(buff);

                foreach (var item in OnHitEffects.ConfuseSecondaryEffects)
                {
                    holder.AddBuff(item);
                }
            }
        }

        private void TryToBefriend(float chanceToBefriend, Entity target)
        {
            var chance = MathHelpers.Chance100(chanceToBefriend);

            if (!chance)
            {   return;   }

            // A successful befriend roll adds the friendly buff and the befriend secondary buffs.
            var buff = Globals.Instance.ContentLibrary.Buffs.GetById("buff_friendly");
            var holder = target.GetComponent<BuffHolder>();

            if (holder)
            {
                holder.AddBuff(buff);

                foreach (var item in OnHitEffects.BefriendSecondaryEffects)
                {
                    holder.AddBuff(item);
                }
            }
        }

        private void TryToApplyFear(float chanceToApplyFear, Entity target)
        {
            var chance = MathHelpers.Chance100(chanceToApplyFear);

            if (!chance)
            {   return;   }

            // A successful fear roll adds the feared buff and the fear secondary buffs.
            var buff = Globals.Instance.ContentLibrary.Buffs.GetById("buff_feared");
            var holder = target.GetComponent<BuffHolder>();

            if (holder)
            {
                holder.AddBuff(buff);

                foreach (var item in OnHitEffects.FearSecondaryEffects)
                {
                    holder.AddBuff(item);
                }
            }
        }
    }
}
