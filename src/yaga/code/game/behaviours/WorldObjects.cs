/*
 * Lets the player pick up the nearest pickable object within range. GetReferences snapshots the
 * entities tagged pickable_object into a list, and RemovePickableObjectFromPool events remove
 * entries from it; entities tagged later are never added. On a pickup attempt, the closest object
 * by the isometric distance helper is chosen. If it is in range, it is stored in the player's
 * HeldObjectData, the player is switched to the throw move, and the object is told it was picked
 * up.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using yaga.code.game.utils;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game.components;
using yaga.code.game.enums;

namespace yaga.code.game.behaviours
{
    class WorldObjects : YagaBehaviour
	{
        public float    PickupRange;

        private List<Entity> allObjects;

        public WorldObjects() : base()
        {
        }

        public override void GetReferences()
        {
            base.GetReferences();

            // ToList takes a copy, so this pool changes only through RemovePickableEntityFromPool.
            allObjects = Globals.Instance.EntityStore.GetEntitiesWithTag("pickable_object").ToList();
        }

		public override void OnUpdate()
		{
			base.OnUpdate();
            // Pickup attempts are drained before removals, so when both arrive in one frame, an
            // object being removed can still be picked.
            Globals.Instance.Events.ProcessPersistentEvents(YagaEvents.PlayerTriedToPickupObject, "worls_objects_pickup", OnPlayerPickingUpObject);
            Globals.Instance.Events.ProcessPersistentEvents(YagaEvents.RemovePickableObjectFromPool, "worls_objects_pickup", RemovePickableEntityFromPool);
        }

        public void RemovePickableEntityFromPool(YagaEventArgs eventArgs)
        {
            Entity pickableObject = (eventArgs as RemovePickableObjectFromPoolEventArgs).PickableEntity;
            allObjects.Remove(pickableObject);
        }

        public void OnPlayerPickingUpObject(YagaEventArgs eventArgs)
        {
            Entity player = (eventArgs as PlayerEventArgs).Player;
            float closestDistance = float.MaxValue;
            Entity closestObject = null;

            foreach (Entity worldObject in allObjects)
            {
                float distance = YagaMath.IsometricDistanceHack(player.transform.position, worldObject.transform.position);

                if (distance < closestDistance)
                {
                    closestDistance = distance;
                    closestObject = worldObject;
                }
            }

            if (closestObject == null)
            {
                return;
            }

            // A closest enemy that is not stunned cancels the whole pickup; the search does not
            // fall back to the next-closest object. An enemy without a CharacterState can be
            // picked up.
            if (closestObject.HasTag("enemy"))
            {
                CharacterState cState = closestObject.GetComponent<CharacterState>();

                if (cState && !cState.HasActiveState(LifecycleState.Stunned))
                {
                    return;
                }
            }

            // The range test is strict, so an object exactly at PickupRange is not picked up. An
            // empty pool already returned above.
            if (closestDistance < PickupRange)
            {
                PickupObject(player, closestObject);
            }
        }

        private void PickupObject(Entity ivan, Entity worldObject)
        {
            // Assumes the player has a HeldObjectData component. The picked object stays in the
            // pool unless a removal event arrives.
            HeldObjectData data = ivan.GetComponent<HeldObjectData>();
            data.Object = worldObject;

            ivan.PostSelfEvent(YagaEvents.IvanCombatMoveChanging, new IvanCombatMoveChangingEventArgs { CombatMoveAction = "Item", CombatMoveName = "IvanThrowObject" });            
            worldObject.PostSelfEvent(YagaEvents.ItemPickedUp, new ItemPickedUpEventArgs { PickedItemPosition = worldObject.transform.position });
        }
    }
}
