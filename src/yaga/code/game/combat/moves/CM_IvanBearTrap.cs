/*
 * Places the trap damager TrapDistanceFromIvan units along the source's facing before
 * configuration; for example, facing (0,1) and distance 1 put it one unit above the source.
 */
using UnityEngine;
using yaga.code.game.combat.datatypes;

namespace yaga.code.game.combat.moves
{
    internal class CM_IvanBearTrap : CombatMoveScript
    {
        public float TrapDistanceFromIvan = 1f;

        public override void OnDamagerPreConfig(GameObject damager)
        {
            base.OnDamagerPreConfig(damager);
            damager.transform.position = sourceEntity.transform.position + (Vector3) (movementData.Facing * TrapDistanceFromIvan);
        }
    }
}
