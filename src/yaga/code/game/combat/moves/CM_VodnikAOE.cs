/*
 * Area attack that lands where the target stood when the move began. Start records that position
 * and, if an area VFX is assigned, spawns it there. The configured animation event posts a
 * SpawnDamager self event, and when that damager is configured it is moved to the recorded
 * position.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game;
using yaga.code.game.combat.datatypes;
using yaga.code.game.utils;

namespace yaga.code.game.combat.moves
{
    public class CM_VodnikAOE : CombatMoveScript
    {
        [Strings.YagaProperty(typeof(Strings.AnimationEvents), "Values")] public string AnimationEvent;
        public GameObject VFXEffectArea;
        private GameObject RadiusVFXInstance;

        private bool radiusVFXSet = false;
        private Vector3 initialTargetPosition;

        public override void OnCombatMoveStart()
        {
            base.OnCombatMoveStart();
            // Captured with or without an area VFX, as the damager is placed there.
            initialTargetPosition = GetComponent<CombatMove>().State.CurrentTarget.transform.position;
            if (VFXEffectArea)
            {
                RadiusVFXInstance = VFXEffectArea.Spawn(transform, initialTargetPosition);
                
            }
        }

        

        public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
        {
            if (eventName == AnimationEvent)
            {
                entity.PostSelfEvent(YagaEvents.SpawnDamager, null);
            }
        }

        public override void OnDamagerPostConfig(DamagerAttackScript damager)
        {
            damager.transform.position = initialTargetPosition;
        }

        /// <summary>
        /// Scales the area VFX once so its width matches the damager circle's diameter while
        /// keeping the current aspect ratio. For example, radius 2 and a mesh 2 wide give scaleX 2,
        /// and a localScale of (1, 0.5) then gives scaleY 2 / 2 = 1.
        /// </summary>
        private void AdjustAreaVFXSize()
        {
            if (RadiusVFXInstance && !radiusVFXSet)
            {
                radiusVFXSet = true;
                var mesh = RadiusVFXInstance.GetComponent<MeshRenderer>();
                var damager = GetComponent<Damager>();
                float newScaleX = damager.DamagerData.CircleRadius * 2 / mesh.bounds.size.x;
                float newScaleY = newScaleX / (mesh.transform.localScale.x / mesh.transform.localScale.y);
                mesh.transform.localScale = new Vector2(newScaleX, newScaleY);
            }
        }
    }
}
