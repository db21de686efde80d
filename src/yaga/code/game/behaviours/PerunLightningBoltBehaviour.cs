/*
 * When the animation reaches its "Peak" event, spawns a "Circular" damager at this bolt. The
 * damager is configured with attack values computed for SourceEntity, or for this object's own
 * entity when none was assigned. The Damager component on this object supplies the damage data,
 * and TargetLayer is passed to the spawned attack's configuration.
 */
using yaga.code.engine;
using yaga.code.game.combat;
using yaga.code.game.utils;
using UnityEngine;

namespace yaga.code.game.behaviours
{
    class PerunLightningBoltBehaviour : YagaBehaviour
    {
        public LayerMask TargetLayer;

        [HideInInspector]
        public Entity SourceEntity;

        private void Start()
        {
        }

        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            base.OnSelfEvent(eventId, eventArgs);
            if (eventId == EventNames.ANIMATION_EVENT)
            {
                AnimationEventArgs args = eventArgs as AnimationEventArgs;
                // Only the "Peak" event spawns damage; other animation events are ignored.
                if (args.AnimationEvent == "Peak")
                {
                    SpawnDamager();
                }
            }
        }

        private void SpawnDamager()
        {
            var damagerID = Globals.Content.Damagers.GetById("Circular");

            // Spawn receives this transform, and the instance is then placed exactly at this
            // object's position.
            var damagerInstance = damagerID.Spawn<yaga.code.game.combat.datatypes.DamagerID>(transform);
            damagerInstance.transform.position = transform.position;

            var scriptReference = damagerInstance.GetComponent<yaga.code.game.combat.datatypes.DamagerAttackScript>();

            yaga.code.game.combat.datatypes.Damager damager = GetComponent<yaga.code.game.combat.datatypes.Damager>();
            // When SourceEntity is set, it is the entity that ComputeAttackValues uses and that
            // Configure receives.
            Entity entity = SourceEntity == null ? this.entity : SourceEntity;
            yaga.code.game.combat.datatypes.AttackValues attackValues = CombatRules.ComputeAttackValues(entity, damager);

            // Properties are set before Configure, with a fresh move instance, a factor of 1 and
            // then a zero direction.
            scriptReference.SetProperties(
                damager.DamagerData,
                attackValues,
                new yaga.code.game.combat.datatypes.CombatMoveInstanceData(),
                1f);
            scriptReference.Configure(entity, new yaga.code.game.combat.datatypes.CombatMoveData(), Vector2.zero, TargetLayer);
        }
    }
}
