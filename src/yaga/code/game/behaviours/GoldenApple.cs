/*
 * Pickup that, on InteractionReceived, grants "item_golden_apple" to the interacting entity
 * through an ItemReceived event. It then posts its own destroy event and hides itself by disabling
 * its Animator, if present, and its SpriteRenderer.
 */
using yaga.code.engine;
using yaga.code.game.utils;
using UnityEngine;

namespace yaga.code.game.behaviours
{
    class GoldenApple : YagaBehaviour
    {
        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            base.OnSelfEvent(eventId, eventArgs);
            if (eventId == Game.Events.InteractionReceived)
            {
                OnPickupApple(eventArgs);
            }
        }

        void OnPickupApple(YagaEventArgs eventArgs)
        {
            // The event arguments are expected to carry the interacting entity as SourceEntity.
            var args = eventArgs as InteractedWithEventArgs;
            Globals.Instance.Events.PostPersistentEvent(Game.Events.ItemReceived, new ItemReceivedEventArgs { EntityId = args.SourceEntity.Id, ItemId = "item_golden_apple" });

            // Destroy
            entity.PostSelfEvent(Entity.EventDestroySelf);

            // Disable animation
            TryDisableAnimator(gameObject);

            // Disable Sprite
            SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
            spriteRenderer.enabled = false;
        }

        void TryDisableAnimator(GameObject go)
        {
            // The Animator is optional, and nothing happens if the object has none.
            var anim = go.GetComponent<Animator>();
            if (anim)
            {
                anim.enabled = false;
            }
        }
    }
}
