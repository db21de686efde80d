/*
 * On pickup, posts a BodyPartsChanged event to the picker and spawns the pickup VFX on it.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;

namespace yaga.code.game.items {

    class EffectBodyPart : ItemEffect
    {
        public GameObject PickupVFX;
        
        public override void OnPickUp(Entity targetEntity)
        {
            var item = gameObject.GetComponent<Item>();
            // The Item on the same GameObject supplies MonetaryValue, which is used as the
            // body-part delta.
            int bodyPartsToAdd = item.MonetaryValue;
            
            targetEntity.PostSelfEvent(EntityEvents.BodyPartsChanged, new BodyPartsChangedEventArgs()
            {
                BodyPartsDelta = bodyPartsToAdd
            });
            PickupVFX.SpawnAsVFX(targetEntity.transform);
          
        }
    }
}
