/*
 * Shows a target indicator for a grenade throw, then hands off to a ballistic projectile damager.
 * Starting the move spawns the indicator from IndicatorTemplate with the source entity's transform
 * and sets the range to MaxRange. Each update places the indicator along the facing. Configuring
 * the damager sets up its flight data, marks the grenade as launched and recycles the indicator.
 * If the move ends before any damager was configured, the indicator is recycled at that point.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game;
using yaga.code.game.behaviours;
using yaga.code.game.combat.datatypes;
using yaga.code.game.combat.damagers;
using yaga.code.game.utils;

namespace yaga.code.game.combat.moves
{
    class CM_ThrowGrenade : CombatMoveScript
    {
        public float TimeUntilThrow = 1.4657f;
        public float MaxRange = 10;
        private GameObject indicator;
        public GameObject IndicatorTemplate;

        private float currentRange;

        private bool grenadeLaunched;

        public override void OnCombatMoveStart()
        {
            indicator = IndicatorTemplate.Spawn(sourceEntity.transform);
            grenadeLaunched = false;
            currentRange = MaxRange;
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
            if (indicator)
            {
                // Facing is normalized, so only currentRange sets the distance: facing (3, 4) with
                // range 10 puts the indicator 6 right of and 8 above the entity.
                indicator.transform.position = sourceEntity.transform.position + (Vector3)movementData.Facing.normalized * currentRange;
            }
        }

        public override void OnDamagerPostConfig(DamagerAttackScript damager)
        {
            base.OnDamagerPostConfig(damager);
            DMG_BallisticProjectile projDamager = damager as DMG_BallisticProjectile;
            projDamager.SetupInitialFlightData();
            grenadeLaunched = true;
            if (indicator != null)
            {
                indicator.Recycle();
                indicator = null;
            }
        }

        public override void OnCombatMoveEnd()
        {
            base.OnCombatMoveEnd();
            if (!grenadeLaunched && indicator != null)
            {
                indicator.Recycle();
                indicator = null;
            }
        }
    } 
}
