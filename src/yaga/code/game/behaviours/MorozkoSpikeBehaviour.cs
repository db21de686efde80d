/*
 * Listens for animation self events and acts on an event named "Peak" from any animation. On it,
 * spawns the "Circular" damager at the entity's position and gives it attack values computed from
 * this object's Damager. The entity is set as the damager's source and TargetLayer as the mask it
 * hits. All other events are ignored.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.engine.utils;
using yaga.code.game.combat;
using yaga.code.game.combat.datatypes;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
    public class MorozkoSpikeBehaviour : YagaBehaviour
    {
        public LayerMask TargetLayer;

        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            base.OnSelfEvent(eventId, eventArgs);

            if (eventId == EventIds.CombatAnimation.ANIMATION_EVENT)
            {
                var ax = eventArgs as AnimationEventArgs;
                if (ax.AnimationEvent == "Peak")
                {
                    DamagerID peakDmgPrefab = Globals.Content.Damagers.GetById("Circular");
                    DamagerID peakDmgObj = peakDmgPrefab.Spawn(entity.transform.position);
                    // The position is assigned again after Spawn, so the damager sits exactly on
                    // the entity's current position.
                    peakDmgObj.transform.position = entity.transform.position;
                    DamagerAttackScript peakDmgScript = peakDmgObj.GetComponent<DamagerAttackScript>();
                    Damager damager = GetComponent<Damager>();
                    // The attack values come from the spike's own entity and Damager, so any
                    // change to those stats changes the peak hit.
                    AttackValues attackValues = CombatRules.ComputeAttackValues(entity, damager);
                    peakDmgScript.SetProperties(damager.DamagerData, attackValues,
                        default(CombatMoveInstanceData),1);
                    // Configure runs after SetProperties and limits hits to TargetLayer.
                    peakDmgScript.Configure(entity, new CombatMoveData(), Vector2.zero, TargetLayer);
                }
            }
        }
    }
}
