/*
 * Runs a collectible item. Once globals are loaded, it plays IdleAnim on a loop. When an
 * INTERACTION self event arrives, it plays CollectAnim once and posts a persistent ITEM_RECEIVED
 * event. That event carries the id of the entity that interacted and this item's ItemId. The
 * item's own object is not hidden or disabled here.
 */
using Spine.Unity;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.engine.utils;
using yaga.code.game.combat;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
    public class ObjectiveItem : YagaBehaviour
    {
        public string ItemId;
        
        /// <summary>
        /// Both animation names are Spine animation names picked in the inspector.
        /// </summary>
        [SpineAnimation] public string IdleAnim;
        [SpineAnimation] public string CollectAnim;
        
        private const string ItemSlot = "item_slot";
        
        protected override void OnGlobalsLoaded()
        {
            base.OnGlobalsLoaded();
            
            // Idle is requested only after globals are loaded, not earlier in the object's life.
            entity.PostSelfEvent(EventIds.CombatAnimation.CHANGE_ANIM, new AnimationChangingEventArgs() { 
                AnimationName = IdleAnim, 
                Loop = true
            });
        }
        
        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            base.OnSelfEvent(eventId, eventArgs);
            
            if (eventId == EventIds.Interaction.INTERACTION)
            {
                OnObjectPickup(eventArgs);
            }
        }

        private void OnObjectPickup(YagaEventArgs eventArgs)
        {
            // The cast with as gives null for any other argument type, and the later read of
            // SourceEntity would then throw.
            InteractedWithEventArgs args = eventArgs as InteractedWithEventArgs;
            
            entity.PostSelfEvent(EventIds.CombatAnimation.CHANGE_ANIM, new AnimationChangingEventArgs()
            {
                AnimationName = CollectAnim,
                Loop = false
            });
            
            // Nothing here stops a second interaction from posting another ITEM_RECEIVED for the
            // same item.
            Globals.Instance.Events.PostPersistentEvent(EventIds.Inventory.ITEM_RECEIVED, 
                new ItemReceivedEventArgs
                {
                    EntityId = args.SourceEntity.Id, 
                    ItemId = ItemId
                });
        }
    }
}
