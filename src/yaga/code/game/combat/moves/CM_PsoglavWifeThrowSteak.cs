/*
 * Throws a steak damager when the Peak animation event fires. It spawns the PsoglavWifeSteak
 * damager at the caster and gives it this object's Damager data plus attack values computed from
 * them. It then configures the damager to aim at TargetPsoglav on TargetLayer.
 */
using System;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.combat;
using yaga.code.game.combat.datatypes;
using yaga.code.game.components;
using yaga.code.game.map_generation;
using yaga.code.game.spline;
using yaga.code.game.utils;
using static yaga.code.game.Strings;
using random = UnityEngine.Random;

namespace yaga.code.game.combat.moves
{
    public class CM_PsoglavWifeThrowSteak : CombatMoveScript
    {
        public LayerMask TargetLayer;
        [HideInInspector]
        public GameObject TargetPsoglav;

        void Start()
        {
        }

        public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
        {
            if (eventName == "Peak")
            {
                SpawnDamager();
            }
        }

        protected void SpawnDamager()
        {
            var damagerID = Globals.Content.Damagers.GetById("PsoglavWifeSteak");
            var damagerGO = damagerID.Spawn(sourceEntity.transform.position);
            var damager = damagerGO.GetComponent<DamagerAttackScript>();
            var templateDamager = this.GetComponent<Damager>();
            var attackValues = CombatRules.ComputeAttackValues(entity, templateDamager, null);
            // A fresh CombatMoveInstanceData here and a fresh CombatMoveData below are passed, so
            // none of this move's own instance data or settings carries over.
            damager.SetProperties(templateDamager.DamagerData, attackValues, new CombatMoveInstanceData(), 1f);
            CombatMoveData settings = new CombatMoveData();
            damager.Configure(sourceEntity, settings, Vector2.zero, TargetLayer, TargetPsoglav.transform);
        }
    }
}
