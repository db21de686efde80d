/*
 * Destroys the spike returned by StuhacBossBehaviour.GetSpike. At start it marks the spike with a
 * target effect, and at the Peak animation event it plays front and ground effects, kills the
 * spike and spawns a circular damager where the spike stood. The spike is fetched once at start
 * and reused at Peak.
 */
using UnityEngine;
using Spine;
using Spine.Unity;
using yaga.code.game.behaviours;
using yaga.code.engine;
using yaga.code.game.combat;
using yaga.code.game.combat.datatypes;
using yaga.code.game.scriptableobjects;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
    public class CM_StuhacBossIceShatter : CombatMoveScript
    {
        public GameObject TargetVFX;
        public GameObject GroundVFX;
        public GameObject FrontVFX;
        public LayerMask TargetLayer;

        private StuhacBossBehaviour stuhacBossBehaviour;
        private CharacterStats spike;
        private SkeletonAnimation spikeAnimation;

        public override void OnCombatMoveStart()
        {
            base.OnCombatMoveStart();

            stuhacBossBehaviour = sourceEntity.GetComponent<StuhacBossBehaviour>();
            spike = stuhacBossBehaviour.GetSpike();

            TargetVFX.Spawn(spike.transform.position);
        }

        public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
        {
            base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);

            // The Peak of any animation triggers this, and Unity's null check on spike skips it if
            // the spike was destroyed before then.
            if (eventName == "Peak" && spike)
            {
                FrontVFX.Spawn(spike.transform.position);
                GroundVFX.Spawn(spike.transform.position);

                // The damager below is spawned after the kill and still reads the spike's
                // position.
                spike.GetComponent<CharacterStats>().ForceKillEnemy();
                SpawnDamager();
            }
        }

        private void SpawnDamager()
        {
            DamagerID damagerIDTemplate = Globals.Content.Damagers.GetById("Circular");
            DamagerID damagerID = damagerIDTemplate.Spawn(spike.transform.position);
            DamagerAttackScript damagerScript = damagerID.GetComponent<DamagerAttackScript>();
            Damager damager = GetComponent<Damager>();
            // Attack values combine the source entity with the Damager on this move's object, and
            // they are passed to the spawned damager together with that Damager's data.
            AttackValues values = CombatRules.ComputeAttackValues(sourceEntity, damager);
            damagerScript.SetProperties(damager.DamagerData, values);
            // Configured with an empty CombatMoveData, no direction, and TargetLayer as the hit
            // mask.
            damagerScript.Configure(
                entity,
                new CombatMoveData
                {

                },
                Vector2.zero,
                TargetLayer);
        }


    }
}
