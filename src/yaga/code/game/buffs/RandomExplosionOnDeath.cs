/*
 * Weapon buff effect that may spawn an explosion at the victim's position when its holder kills
 * another entity with the matching weapon type. A percentage roll decides whether it fires. On
 * success, SpawnDamager places a circular damager configured from this object's own Damager and
 * the holder's attack values, and the explosion visual effect spawns at the same spot.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat;
using yaga.code.game.combat.datatypes;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    [AddComponentMenu("Yaga/Buffs/Buff - Random explosion on death")]
    class RandomExplosionOnDeath : WeaponBuffEffect
    {
        [Range(0f, 100f)]
        public float ChanceToExplode = 1f;
        public LayerMask TargetMask;
        public GameObject ExplosionVFX;
        public override void OnBuffEvent(BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
        {
            if (eventId == BuffEvent.HasKilledOther)
            {
                if (hitResults != null && hitResults.WeaponType == WeaponType)
                {
                    if (other != null)
                    {
                        // A failed roll returns early, which also skips the base handler for this
                        // event.
                        if (MathHelpers.Chance100(ChanceToExplode) == false)
                            return;
                        SpawnDamager(buffTarget, other);
                        ExplosionVFX.Spawn(other.transform.position);
                    }
                }
            }
            base.OnBuffEvent(eventId, buffTarget, other);
        }

        protected void SpawnDamager(Entity buffTarget, Entity other)
        {
            var id = Globals.Content.Damagers.GetById("Circular");
            var damager = id.Spawn<DamagerID>(other.transform.position);
            var dda = damager.GetComponent<DamagerAttackScript>();
            var temp = GetComponent<Damager>();
            // Attack values are computed from the holder together with the Damager on this same
            // GameObject, so that component has to be present.
            var vals = CombatRules.ComputeAttackValues(buffTarget, temp);
            dda.SetProperties(temp.DamagerData, vals, default(CombatMoveInstanceData), 1f);
            dda.Configure(buffTarget, new CombatMoveData(), Vector2.zero, TargetMask);
        }
    }
}
