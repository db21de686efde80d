/*
 * Spawns the configured effect prefab on the hit entity's transform each time this effect is
 * applied, passing false to SpawnAsVFX.
 */
using yaga.code.engine;
using yaga.code.game.combat.datatypes;
using yaga.code.game.components.attackdata;
using yaga.code.game.healing;
using yaga.code.game.user_data;
using yaga.code.game.utils;
using UnityEngine;

namespace yaga.code.game.combat.damagereffects
{
    [CreateAssetMenu(menuName = "Yaga/Damager Effects/Spawn VFX on hit")]
    class DamagerSpawnVFXOnHit : DamagerEffect
    {
        [Header("VFX")]
        public GameObject VFX;

        public override void Apply(Entity target, AttackData attackData, Vector2 direction, AttackValues damageValues)
        {
            // Nothing here checks for a missing target or prefab.
            VFX.SpawnAsVFX(target.transform, false);
        }
    }
}
