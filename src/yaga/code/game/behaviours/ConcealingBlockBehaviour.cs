/*
 * Reacts to an ItemPickedUp self event by spawning HiddenTreasure at the position of the picked-up
 * item. The flag allows this to happen at most once for each instance.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
    public class ConcealingBlockBehaviour : YagaBehaviour
    {
        public GameObject HiddenTreasure;
        private bool ItemAlreadySpawned = false;

        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            base.OnSelfEvent(eventId, eventArgs);
            if (eventId == YagaEvents.ItemPickedUp)
            {
                OnPickUPHandler(eventArgs);
            }
        }

        void OnPickUPHandler(YagaEventArgs eventArgs)
        {
            var pickupEventArgs = eventArgs as ItemPickedUpEventArgs;
            if (HiddenTreasure != null && ItemAlreadySpawned == false)
            {
                var spawnedTreasure = HiddenTreasure.Spawn();
                spawnedTreasure.transform.position = pickupEventArgs.PickedItemPosition;
                // The flag is never reset here, so later pickups on the same instance spawn
                // nothing.
                ItemAlreadySpawned = true;
            }
        }
    }
}
