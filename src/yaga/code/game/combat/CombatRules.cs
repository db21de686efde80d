/*
 * Holds the static damage math for combat. ComputeAttackValues combines an attacker's
 * CharacterStats with the damage mods of a damager and of each weapon enhancement into an
 * AttackValues bundle; ComputeDamageValues and DealPureDamage build simpler bundles from a raw
 * number. ResolveAttackDamage applies a bundle to a defender. It rolls a critical hit, scales by
 * the defender's incoming multiplier, subtracts the resistance left after armor piercing and deals
 * at least 1 damage. It then posts Damage, SuccessfulHit, pushback, kill and global Entity_Damaged
 * events.
 */
using System.Collections.Generic;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.combat.datatypes;
using yaga.code.game.scriptableobjects.crafting;
using yaga.code.game.user_data;
using yaga.code.game.utils;

namespace yaga.code.game.combat
{
    public class CombatRules
    {
        /// <summary>
        /// Wraps a fixed damage value and its effects without reading any stats.
        /// </summary>
        public static AttackValues ComputeDamageValues(float damage, List<DamagerEffect> damagerEffects)
        {
            AttackValues attackValues = new AttackValues();
            attackValues.ComputedDamage = damage;
            attackValues.DamagerEffects.AddRange(damagerEffects);

            return attackValues;
        }

        public static AttackValues ComputeAttackValues(Entity entity, Damager damager, Weapon weapon = null)
        {

            AttackValues result = new AttackValues();
            result.LethalHit = true;
            // Hits are lethal unless a weapon is given whose IsLethal is false.
            result.LethalHit = weapon == null || weapon.IsLethal;

            // Without an entity or CharacterStats, defaults apply: 0 damage, crit chance 1, 0 luck
            // and weight, attack speed 1, and no bonus hits or projectiles.
            CharacterStats entityStats = entity != null ? entity.GetComponent<CharacterStats>() : null;
            float rawDamage = entityStats ? entityStats[Stat.Damage] : 0.0f;
            float critChance = entityStats ? entityStats[Stat.CriticalChance] : 1.0f;
            float critDamageMultiplier = 2.0f;
            float luckRatio = entityStats ? entityStats.LuckRatio : 0.0f;
            float weight = entityStats ? entityStats[Stat.Weight] : 0.0f;
            float attackSpeed = entityStats ? entityStats[Stat.AttackSpeed] : 1.0f;
            float bonusDamagerHits = entityStats ? entityStats[Stat.DamagersOnHitBonus] : 0.0f;
            float bonusProjectiles = entityStats ? entityStats[Stat.ProjectilesBonus] : 0.0f;

            AttackValuesMod damageMods = new AttackValuesMod();

            if (damager != null)
            {
                damageMods.Compose(damager.DamageMods);
            }

            if (weapon != null)
            {
                // enhancements are a big place to find goodies...
                foreach (string id in weapon.Data.EnumAllEnhancements())
                {
                    // Damager mods are composed first, then those of each enhancement; ids missing
                    // from the content holder are skipped. Damager effects, on-hit effects and
                    // hammer extensions are gathered in the same pass.
                    EnhancementDefinition enhancementHolder = Globals.Content.Enhancements.GetById(id);

                    if (enhancementHolder != null)
                    {
                        damageMods.Compose(enhancementHolder.DamageMods);
                        result.DamagerEffects.AddRange(enhancementHolder.DamagerEffects);
                        result.OnHitEffects.Add(enhancementHolder.OnHitEffects);
                        result.HammerExtensions.AddRange(enhancementHolder.HammerExtensions);
                    }
                }
            }

            /* first pass, multiplications */
            result.ComputedDamage = rawDamage * damageMods.DamageMultiplier + damageMods.DamageBonus;
            // Damage is raw damage times the mod multiplier plus the mod bonus: raw 10, multiplier
            // 1.5 and bonus 2 give 17. Crit chance and weight add their bonuses, while the base
            // crit multiplier of 2 and attack speed are scaled, so a crit multiplier mod of 1.25
            // gives 2.5.
            result.CriticalChance = critChance + damageMods.CriticalChanceBonus;
            result.CriticalDamageMultiplier = critDamageMultiplier * damageMods.CriticalDamageMultiplier;
            // Armor piercing, pushback, stun and range come from the mods alone; bonus hits and
            // projectiles come from stats alone.
            result.ArmorPiercing = damageMods.ArmorPiercingBonus;
            result.LuckFactor = luckRatio;
            result.PushbackDistance = damageMods.PushbackDistanceBonus;
            result.StunDuration = damageMods.StunTimeBonus;
            result.AttackWeight = weight + damageMods.WeightBonus;
            result.AttackSpeed = attackSpeed * damageMods.AttackSpeedMultiplier;
            result.RangeMultiplier = damageMods.RangeMultiplier;
            result.DamagerHitsBonusCount = bonusDamagerHits;
            result.ProjectilesBonusCount = bonusProjectiles;
            result.StaminaCostMultiplier = damageMods.StaminaCostMultiplier;
            result.LuckCostMultiplier = damageMods.LuckCostMultiplier;

            return result;
        }

        public static void DealPureDamage(Entity defender, float damage, Vector2 directionOfAttack = default, Vector2 pointOfContact = default, bool powershot = false, bool forceDamage = false)
        {
            // Forwards with no attacker and no weapon, so no SuccessfulHit, pushback or kill
            // events are sent to an attacker.
            DealPureDamage(null, defender, damage, directionOfAttack, pointOfContact, false, null, forceDamage);
        }

        public static void DealPureDamage(Entity attacker, Entity defender, float damage, Vector2 directionOfAttack = default, Vector2 pointOfContact = default, bool powershot = false, Weapon weapon = null, bool forceDamage = false)
        {
            // A contact point of exactly (0,0) counts as not given and is replaced by one derived
            // from the defender's position and size.
            if (pointOfContact == default(Vector2))
            {
                GetDirectionAndPointOfConcat(defender, out pointOfContact);
            }

            AttackValues attackValues = new AttackValues();
            // Only ComputedDamage is set, so crit chance, armor piercing and pushback keep the
            // AttackValues defaults. The call is marked melee and passes forceDamage as
            // ignoreInvulnerable.
            attackValues.ComputedDamage = damage;

            ResolveAttackDamage(attacker, defender, attackValues, directionOfAttack, pointOfContact, powershot, true, forceDamage);
        }

        public static void ResolveAttackDamage(Entity attacker, Entity defender, AttackValues damageValues, Vector2 directionOfAttack, Vector2 pointOfContact, bool powerShot, bool meleeAttack, bool ignoreInvulnerable = false, WeaponType weaponType = WeaponType.Undefined, WeaponUsed weaponUsed = WeaponUsed.WeaponUsedUndefined)
        {
            // Nothing happens, and no event is posted, for non-positive damage, a dead defender or
            // a defender without CharacterStats.
            if (damageValues.ComputedDamage <= 0.0f)
            {
                return;
            }

            if (defender.IsDead)
            {
                return;
            }

            float damage = damageValues.ComputedDamage;

            CharacterStats defenderStats = defender.GetComponent<CharacterStats>();

            if(defenderStats == null)
            {
                return;
            }

            float critChance = damageValues.CriticalChance;

            // The defender's IncomingDamageCriticalChanceBonus adds to the attacker's chance
            // before the single roll.
            critChance += defenderStats[Stat.IncomingDamageCriticalChanceBonus];

            bool critical = MathHelpers.Chance100(critChance);

            if (critical)
            {
                damage *= damageValues.CriticalDamageMultiplier;
            }

            // post damageResult...
            float damageTaken = 0.0f;
            float remainingHealth = 0.0f;

            if (defenderStats)
            {
                // Worked example: 20 damage doubled by a critical hit is 40, and an incoming
                // multiplier of 1 keeps 40. Resistance 15 minus piercing 5 leaves 10, so 30 is
                // dealt. Piercing above resistance clamps the reduction to 0 instead of adding
                // damage.
                damage *= defenderStats[Stat.IncomingDamageMultiplier];

                float defenderPoints = defenderStats[Stat.Resistance] - damageValues.ArmorPiercing;
                if (defenderPoints < 0.0f)
                {
                    defenderPoints = 0.0f;
                }

                damage -= defenderPoints;

                // Any hit that gets this far is floored at 1, e.g. 5 damage against resistance 50
                // still deals 1.
                if (damage <= 0.0f)
                {
                    damage = 1.0f;
                }

                // always DEAL damage
                damageTaken = defenderStats.DealDamage(damage, damageValues.LethalHit, attacker, ignoreInvulnerable);

                // remainingHealth is read after DealDamage and decides the kill events below.
                remainingHealth = defenderStats.CurrentWillpower;
            }

            // trigger damaged event on defender...
            HitResultsEventArgs hitEvent = new HitResultsEventArgs
            {
                DamageGiven = damage,
                DamageTaken = damageTaken,
                DefenderHealth = remainingHealth,                
                Attacker = attacker,
                Defender = defender,
                DirectionOfAttack = directionOfAttack,
                PointOfContact = pointOfContact,
                BloodSpillIntensity = 1,
                Powershot = powerShot,
                IsCritical = critical,
                PushbackDistance = damageValues.PushbackDistance,
                IsMelee = meleeAttack,
                WeaponType = weaponType,
                WeaponUsed = weaponUsed
            };

            defender.PostSelfEvent((uint)EntityEvent.Damage, hitEvent);

            if (attacker)
            {
                attacker.PostSelfEvent((uint)EntityEvent.SuccessfulHit, hitEvent);

                // Pushback on the attacker uses the defender's PushbackOnAttacked distance and the
                // defender's weight.
                if (defenderStats && defenderStats.PushbackOnAttacked != 0)
                {
                    attacker.PostSelfEvent((uint)EntityEvent.PushBack, new PushbackEventArgs
                    {
                        Distance = defenderStats.PushbackOnAttacked,
                        PusherPosition = defender.transform.position,
                        PushbackCurve = Globals.Instance.GameFeelTweakables.PushbackOnAttackedCurve,
                        PusherWeight = defenderStats[Stat.Weight]
                    });
                }

            }

            // Kill events need an attacker; EnemyKilled is sent in addition to Killed only for
            // enemy-tagged defenders.
            if (remainingHealth <= 0.0f && attacker != null)
            {
                attacker.PostSelfEvent((uint)EntityEvent.Killed, hitEvent);

                if (defender.HasTag("enemy"))
                {
                    attacker.PostSelfEvent((uint)EntityEvent.EnemyKilled, hitEvent);
                }
            }

            // Entity_Damaged is posted globally for every resolved hit, with or without an
            // attacker.
            Globals.Instance.Events.PostPersistentEvent((uint)GlobalEvent.Entity_Damaged, hitEvent);
        }

        static void GetDirectionAndPointOfConcat(Entity defender, out Vector2 pointOfContact)
        {
            // Example: with OffsetFromOrigin 2, the point lies 0.2 to the right of and 2 above the
            // defender's position; z is dropped in the Vector2 conversion.
            pointOfContact = defender.transform.position;
            var entitySize = defender.EntitySize;
            pointOfContact += Vector2.right * entitySize.OffsetFromOrigin * 0.1f;
            pointOfContact.y += entitySize.OffsetFromOrigin;
        }
    }
}
