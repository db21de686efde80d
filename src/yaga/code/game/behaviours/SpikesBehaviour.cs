/*
 * Gives a hazard a standing damager. Once globals are loaded, it spawns a "Circular" damager on
 * this transform and configures it with this entity's Damager data, computed attack values and
 * TargetMask. That damager's object is destroyed when the entity is destroyed.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat;
using yaga.code.game.combat.datatypes;
using yaga.code.game.utils;


namespace yaga.code.game.behaviours
{
    public class SpikesBehaviour : YagaBehaviour
    {
        public LayerMask TargetMask;
        private DamagerID damagerID;

        public SpikesBehaviour() { }


        protected override void OnGlobalsLoaded()
        {
            base.OnGlobalsLoaded();

            DamagerID dmg = Globals.Content.Damagers.GetById("Circular");
            damagerID = dmg.Spawn(transform);

            DamagerAttackScript dmgScript = damagerID.GetComponent<DamagerAttackScript>();
            Damager dmg2 = GetComponent<Damager>();

            AttackValues atkValues = CombatRules.ComputeAttackValues(entity, dmg2);
            dmgScript.SetProperties(dmg2.DamagerData, atkValues, new CombatMoveInstanceData());
            dmgScript.Configure(entity, new CombatMoveData(), Vector2.zero, TargetMask);
        }
        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            base.OnSelfEvent(eventId, eventArgs);
            if (eventId == YagaEvents.Destroyed)
            {
                // The Unity null check skips destruction when the damager was never spawned or is
                // already gone.
                if (damagerID && damagerID.gameObject)
                {
                    GameObject.Destroy(damagerID.gameObject);
                }
            }
        }
    }
}
