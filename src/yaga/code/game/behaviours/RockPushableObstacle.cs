/*
 * Extends the pushable obstacle so that a "Circular" damager follows it and hurts targets in
 * TargetMask while it moves. StartMoving spawns and configures the damager and StopMoving recycles
 * it, so the two calls must come in pairs.
 */
using UnityEngine;
using yaga.code.game.combat;
using yaga.code.game.combat.datatypes;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
    public class RockPushableObstacle : PushableObstacleBehaviour
    {
        public LayerMask TargetMask;
        private DamagerID dmgGO;

        public RockPushableObstacle() {}

        protected override void StartMoving()
        {
            base.StartMoving();

            SpawnDamager();

        }

        protected override void StopMoving()
        {
            base.StopMoving();

            dmgGO.Recycle();
        }
        void SpawnDamager()
        {
            DamagerID damager = Globals.Content.Damagers.GetById("Circular");
            dmgGO = damager.Spawn(transform, Vector2.zero);

            DamagerAttackScript dmgScript = dmgGO.GetComponent<DamagerAttackScript>();
            Damager dmg = this.GetComponent<Damager>();

            // Attack values come from this entity and its own Damager component, so the moving
            // rock hits with its own stats.
            AttackValues atkValues = CombatRules.ComputeAttackValues(entity, dmg);
            dmgScript.SetProperties(dmg.DamagerData, atkValues, new CombatMoveInstanceData());
            dmgScript.Configure(entity, new CombatMoveData(), Vector2.zero, TargetMask);
        }
    }
}
