/*
 * Turns the first hammer call into a timed attraction. The hammer's entity stops moving, a ground
 * VFX is spawned, and each update pulls nearby entities toward the hammer until AttractionDuration
 * passes or the hammer is called again. ReturnHammer ends the effect, restores movement and
 * removes the VFX. The shot flag then makes later calls pass through untouched until OnInit resets
 * it. The flags, timer and VFX instance are fields of the asset, so all hammers using the same
 * asset share them.
 */
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.combat.datatypes;
using yaga.code.game.combat.damagers;

using UnityEngine;
using yaga.code.game.utils;

namespace yaga.code.game.combat.datatypes
{
    [CreateAssetMenu(menuName = "Yaga/Crafting/HammerExtensions/AttractOnCall")]
    public class HE_PushbackOnCall : HammerExtension
    {
        public float AttractionDuration = 2f;
        public float AttractionScale = 2f;
        public float AttractionRadius = 2f;
        public AnimationCurve AttractionCurve;
        public GameObject OnGroundVFX;
        public LayerMask CollisionLayer;

        private float timelapse;
        private bool attract;
        private bool shot;
        private GameObject OnGroundVFXInstance;

        public override void OnInit(DMG_FlyingHammer hammer)
        {
            base.OnInit(hammer);

            attract = false; 
            shot = false;
            timelapse = 0;
        }

        public override void OnHammerUpdate(DMG_FlyingHammer hammer)
        {
            base.OnHammerUpdate(hammer);
            if (attract)
            {
                // Fresh array each tick. Colliders without an Entity are skipped.
                Collider2D[] touchedEntities = Physics2D.OverlapCircleAll(hammer.transform.position, AttractionRadius, CollisionLayer);
                
                if (touchedEntities.Length > 0)
                {
                    foreach (var item in touchedEntities)
                    {
                        Entity entity = item.GetComponent<Entity>();
                        
                        if (entity != null)
                            ApplyTornadoEffect(hammer, entity);
                    }
                }
                
                // Time is accumulated only while attracting, using the elapsed game time reported
                // for the hammer's entity.
                timelapse += YagaTime.GetElapsedGameTime(hammer.Entity); 
                if (timelapse >= AttractionDuration)
                {
                    ReturnHammer(hammer);
                }
            }  
        }

        private void ApplyTornadoEffect(DMG_FlyingHammer hammer, Entity touchedEntity)
        {
            float distance = Vector2.Distance(hammer.transform.position, touchedEntity.transform.position);
            // Only entities strictly inside the radius and farther than 0.1 from the hammer are
            // moved.
            if (distance < AttractionRadius && distance > 0.1f) // Prevent division by zero
            {
                // The curve is sampled at 0 on the edge of the radius and near 1 at the centre.
                // With radius 2 and distance 0.5 it samples 0.75, and the result is multiplied by
                // AttractionScale.
                float curveValue = AttractionCurve.Evaluate((AttractionRadius - distance) / AttractionRadius) * AttractionScale;
                Vector2 force = (hammer.transform.position - touchedEntity.transform.position).normalized * curveValue;
                // Apply the force to the touched entity's transform
                touchedEntity.transform.position += (Vector3)force * YagaTime.GetElapsedGameTime(touchedEntity);
            }
        }

        public override void OnHammerCall(DMG_FlyingHammer hammer)
        {
            // After an attraction has ended, calls are ignored here until OnInit clears shot.
            if(shot)
                return;
            
            if (attract)
            {
                ReturnHammer(hammer);
            }
            else
            {
                attract = true;
                PayBadLuckCost(hammer);
                // Movement stays off until ReturnHammer turns it back on.
                hammer.Entity.MovementEnable(false);

                if (OnGroundVFX)
                {
                    OnGroundVFXInstance = OnGroundVFX.Spawn(hammer.transform.position);
                }
            }
        }

        public override void OnHammerReturned(DMG_FlyingHammer hammer)
        {
            if (OnGroundVFXInstance)
            {
               // Covers a hammer that comes back while the ground VFX still exists.
               Object.DestroyImmediate(OnGroundVFXInstance);
            }
        }

        private void ReturnHammer(DMG_FlyingHammer hammer)
        {
            timelapse = 0;
            shot = true;
            attract = false;
            hammer.Entity.MovementEnable(true);

            if (OnGroundVFXInstance)
            {
                Object.DestroyImmediate(OnGroundVFXInstance);
            }
        }
    }
}
