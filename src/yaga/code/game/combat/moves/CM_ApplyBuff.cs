/*
 * When the move starts, this spawns the area VFX at the source entity and tilts it 45 degrees. On
 * the first Update after that, it rescales the VFX so its width matches the effect diameter. On
 * the Peak event of the scream animation, it adds Buff to every collider in CollisionLayer within
 * EffectRadius that has a BuffHolder.
 */
using UnityEngine;
using yaga.code.game.buffs;
using yaga.code.game.combat.datatypes;
using yaga.code.game.utils;

namespace yaga.code.game.combat.moves
{
    /// <summary>
    /// Applies the buff to every target within the effect radius on the "Peak" event of the "scream" animation.
    /// </summary>
    public class CM_ApplyBuff : CombatMoveScript
    {
        public Buff Buff;
        public GameObject VFXEffectArea;
        public float EffectRadius;
        public LayerMask CollisionLayer;

        private GameObject RadiusVFXInstance;
        
        //Quick bypass to run flag once or somewhat dirty solution to run once.
        private bool radiusVFXSet;

        public override void OnCombatMoveStart()
        {
            base.OnCombatMoveStart();

            //deplying dome decal at the time of the event
            if (VFXEffectArea)
            {
                RadiusVFXInstance = VFXEffectArea.Spawn(sourceEntity.transform);
                // Tilting around x gives the flat decal its isometric look.
                RadiusVFXInstance.transform.eulerAngles = new Vector3(45, 0, 0);
            }
        }

        public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
        {
            base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);

            if (animationName == "scream" && eventName == "Peak")
            {
                // The circle is centred on the source's position when the event fires, not when
                // the move started.
                Collider2D[] targetsHit = Physics2D.OverlapCircleAll(sourceEntity.transform.position, EffectRadius, CollisionLayer);
                if (targetsHit.Length > 0)
                {
                    foreach (Collider2D col in targetsHit)
                    {
                        // Colliders without a BuffHolder are skipped. AddBuff is called once per
                        // matching collider, so a holder with several colliders in range is called
                        // several times.
                        BuffHolder holder = col.GetComponent<BuffHolder>();
                        if (holder)
                        {
                            holder.AddBuff(Buff);
                        }
                    }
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
                // The flag is never reset here, so each script instance rescales the VFX only
                // once.
                radiusVFXSet = true;
                MeshRenderer renderer = RadiusVFXInstance.GetComponent<MeshRenderer>();
                // Example: radius 3 needs a width of 6. With bounds 2 wide, widthScale is 3. With
                // localScale (1, 0.5), the ratio is 2, so heightScale is 1.5 and the aspect ratio
                // is kept.
                float widthScale = (EffectRadius * 2) / renderer.bounds.size.x;
                float heightScale = widthScale / (renderer.transform.localScale.x / renderer.transform.localScale.y);

                renderer.transform.localScale = new Vector2(widthScale, heightScale);
            }
        }
    }
}
