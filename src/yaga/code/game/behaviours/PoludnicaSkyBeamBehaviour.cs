/*
 * Spawns a circular area damager at the beam's position when its idle animation reaches the "Peak"
 * event. Attack values come from SourceEntity and the beam's own Damager, while the spawned
 * damager takes this object's entity as owner and TargetLayer as what it can hit. SourceEntity
 * must be assigned before the peak.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat;
using yaga.code.game.combat.datatypes;
using yaga.code.game.combat.damagers;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours {
    public class PoludnicaSkyBeamBehaviour : YagaBehaviour {

        public LayerMask TargetLayer;
        [HideInInspector]
        public Entity SourceEntity;

        /// <summary>
        /// Holds the last damager spawned; each peak overwrites it.
        /// </summary>
        DMG_Circular damagerScript;
        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs) {
            base.OnSelfEvent(eventId, eventArgs);
            if (eventId == GameplayEvents.AnimationEvent) {
                if (eventArgs is AnimationEventArgs animEventArgs) {
                    if (animEventArgs.AnimationName == "idle") {
                        if (animEventArgs.AnimationEvent == "Peak") {
                            SpawnDamager();
                        }
                    }
                }
            }
        }
        private void SpawnDamager() {
            var damagerPrefab = Globals.Content.Damagers.GetById("Circular");

            var go = damagerPrefab.Spawn(transform.position);
            damagerScript = go.GetComponent<DMG_Circular>();
            var dmgScript = GetComponent<Damager>();
            // Stats come from SourceEntity rather than this beam's entity, so the hit scales with
            // whoever cast the beam.
            var attackVals = CombatRules.ComputeAttackValues(SourceEntity, dmgScript);
            damagerScript.SetProperties(dmgScript.DamagerData, attackVals, new CombatMoveInstanceData());
            damagerScript.Configure(entity, new CombatMoveData(), Vector2.zero, TargetLayer);
        }
    }
}
