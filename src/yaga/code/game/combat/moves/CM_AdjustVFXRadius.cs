using UnityEngine;
using yaga.code.game.buffs;
using yaga.code.game.combat.datatypes;
using yaga.code.game.utils;

namespace yaga.code.game.combat.moves
{
    /// <summary>
    /// Spawns an area VFX on the configured animation event and scales it to the effect radius.
    /// </summary>
    public class CM_AdjustVFXRadius : CombatMoveScript
    {
        public GameObject VFXEffectArea;
        public float EffectRadius;
        public bool ShouldDoIsometricLook = true;

        [Strings.YagaProperty("yaga.code.game.Strings+AnimationEvents.Values")]
        public string AnimantionEvent;

        private GameObject RadiusVFXInstance;

        //Quick bypass to run flag once or somewhat dirty solution to run once.
        
        private bool radiusVFXSet;

        public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
        {
            base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);

            //deplying dome decal at the time of the event
            if (eventName == AnimantionEvent && (bool)VFXEffectArea)
            {
                RadiusVFXInstance = VFXEffectArea.Spawn(sourceEntity.transform.position);
                if (ShouldDoIsometricLook)
                {
                    // A 45-degree tilt around X fakes a ground plane under the isometric camera.
                    RadiusVFXInstance.transform.eulerAngles = new Vector3(45, 0, 0);
                }
            }
        }

        public void Update()
        {
            AdjustAreaVFXSize();
        }

        private void AdjustAreaVFXSize()
        {
            if (RadiusVFXInstance != null && !radiusVFXSet)
            {
                radiusVFXSet = true;
                MeshRenderer renderer = RadiusVFXInstance.GetComponent<MeshRenderer>();
                // The scale makes the VFX's world width equal the diameter; a radius of 3 over a
                // width of 1.5 gives a scale of 4.
                float widthScale = (EffectRadius * 2) / renderer.bounds.size.x;
                // The height follows the current X to Y scale ratio, so the VFX keeps its aspect.
                float heightScale = widthScale / (renderer.transform.localScale.x / renderer.transform.localScale.y);

                // Assigning a Vector2 sets the Z scale to zero.
                renderer.transform.localScale = new Vector2(widthScale, heightScale);
            }
        }
    }
}
