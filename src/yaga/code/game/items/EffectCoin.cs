/*
 * On pickup, the item's MonetaryValue goes to the picker as a coin delta through a self event, the
 * pickup VFX plays, and a global CoinsPickedUp persistent event carries the same amount.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;

namespace yaga.code.game.items {

    class EffectCoin : ItemEffect
    {
        public GameObject PickupVFX;
        
        public override void OnPickUp(Entity targetEntity)
        {
            var item = gameObject.GetComponent<Item>();
            int coinsToAdd = item.MonetaryValue;
            
            // update player coins value
            targetEntity.PostSelfEvent(EntityEvents.CoinsChanged, new CoinsChangedEventArgs()
            {
                CoinsDelta = coinsToAdd
            });
            PickupVFX.SpawnAsVFX(targetEntity.transform);
            // The persistent event reaches listeners that are not the picking entity.
            Globals.Instance.Events.PostPersistentEvent(GameplayEvents.CoinsPickedUp, new CoinsPickedUPEventArgs()
            {
                CoinsPickedUp = coinsToAdd
            });
        }
    }
}
