/*
 * A pickup item in the world. Its ItemID is looked up in Globals.Content.Items and the item's
 * sprite is shown on an "item_sprite" renderer; it is reloaded whenever ItemID changes. Spawn and
 * gift events set the id, the position and the first animation. After that, animation events drive
 * pickability, the collider, movement along the spawn direction, the return to idle and recycling.
 * A sensor touch while pickable plays "collect", posts ItemIdReceived for the touching entity and
 * turns off colliders and movement. Gifting instead tweens the item to the receiver with DOTween
 * and posts the event on arrival.
 */
using System;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.extension;
using yaga.code.game.components;
using yaga.code.game.items;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
    public class WorldItem : YagaBehaviour
    {
        public string ItemID;
        public               SpriteRenderer ItemSprite;
        public               float          GiftingTimeScale = 0.5f;
        public               Ease           GiftingEase      = Ease.InBack;
        /// <summary>
        /// The ItemID that was last loaded in full; OnUpdate compares it with ItemID to decide
        /// whether to reload.
        /// </summary>
        private              string         loadedIdemID;
        private              Collider2D     polyCollider;
        private              MovementData   movementData;
        private              SkeletonAnimation skeleton;
        private              bool              canBePickedUp;
        private              bool              moving;
        /// <summary>
        /// Direction chosen at spawn, reapplied as the facing each frame while the item is moving.
        /// </summary>
        private              Vector2           facingAtSpawn;

        //*******************   INIT STUFF   **********************************//
        public override void GetReferences()
        {
            base.GetReferences();
            movementData = GetComponent< MovementData >();
            skeleton     = GetComponent<SkeletonAnimation>();
            polyCollider = GetComponent<Collider2D>();
            // The collider starts off; a "Colliders" animation event with IntParam 1 turns it on.
            polyCollider.enabled = false;
        }

        private void LoadItemID()
        {
            var item = Globals.Content.Items.GetById(ItemID);
            // An unknown id, or one without a sprite, returns before loadedIdemID is set, so
            // OnUpdate retries the load every frame.
            if (item == null) return;
            if (item.SpineSprite == null) return;
            if (ItemSprite == null)
            {
                // When no renderer is assigned, searches all descendants for one named
                // "item_sprite".
                var spriteObj = transform.FindDeepChild("item_sprite");
                if (spriteObj != null)
                {
                    ItemSprite = spriteObj.GetComponent<SpriteRenderer>();
                }
            }
            if(ItemSprite != null)
            {
                ItemSprite.sprite = item.SpineSprite;
            }
            loadedIdemID = ItemID;
        }

        protected override void OnGlobalsLoaded()
        {
            base.OnGlobalsLoaded();
            LoadItemID();
        }
        
        //*******************   EVENT HANDLING   ******************************//
        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            base.OnSelfEvent(eventId, eventArgs);
            switch (eventId)
            {
                case Events.ItemSpawned:
                    OnItemSpawned(eventArgs);
                    break;
                case Events.ItemGifted:
                    OnItemGifted(eventArgs);
                    break;
                case Events.SensorEnter:
                    OnSensorEnter(eventArgs);
                    break;
                case Events.Animation:
                    OnAnimationEvent(eventArgs);
                    break;
            }
        }

        private void OnAnimationEvent(YagaEventArgs eventArgs)
        {
            var args = eventArgs as AnimationEventArgs;
            if (args.AnimationEvent == AnimationEventNames.Start)
            {
                // Start of any clip resets pickability: only idle allows pickup, so starting drop
                // or collect makes the item unpickable until idle starts or a Pickup event
                // arrives.
                canBePickedUp = args.AnimationName == "idle";
            }
            if (args.AnimationEvent == AnimationEventNames.Pickup) {
                canBePickedUp = true;
            }
            if (args.AnimationEvent == AnimationEventNames.Complete)
            {
                // Go back to idle
                if (args.AnimationName == "drop" || args.AnimationName == "fall_from_sky" || args.AnimationName == "crow_drop")
                {
                    // On completion, the drop, fall_from_sky and crow_drop clips switch to a
                    // looping idle, whose Start event then makes the item pickable.
                    entity.PostSelfEvent(Events.AnimationChange, new AnimationChangingEventArgs() { AnimationName = "idle", Loop = true});
                }
                // Item has been collected - ok to dispose of it now
                if (args.AnimationName == "collect")
                {
                    // Disposal waits for the collect clip to complete, so it plays out fully.
                    gameObject.Recycle();
                }
            }
            if (args.AnimationEvent == "Colliders")
            {
                polyCollider.enabled = args.IntParam == 1;
            }
            if(args.AnimationEvent == "Translation")
            {
                moving = args.IntParam == 1;
            }
        }
        
        private void OnSensorEnter(YagaEventArgs eventArgs)
        {
            if (!canBePickedUp)
            {
                return;
            }
            
            var args = eventArgs as SensorEventArgs;
            entity.PostSelfEvent(Events.AnimationChange, new AnimationChangingEventArgs() { AnimationName = "collect", Loop = false});
            Globals.Instance.Events.PostPersistentEvent(ExternalEvents.ItemIdReceived, new ItemReceivedEventArgs() {EntityId = args.OtherEntityId, ItemId = ItemID});
            DisableCollider();
        }

        private void DisableCollider()
        {
            entity.CollidersEnable(false);
            entity.MovementEnable(false);
        }

        private void OnItemSpawned(YagaEventArgs eventArgs)
        {
            var args = eventArgs as ItemSpawnedEventArgs;
            if (args == null)
            {
                YagaDebug.LogError("Invalid parameters passed to WorldItem spawned");
                return;
            }
            ItemID = args.ItemId;
            LoadItemID();

            // A zero direction gets a random, mostly downward one: x in [-0.5, 0.5] and y = -1,
            // normalized. For example, (0.5, -1) becomes about (0.447, -0.894).
            var dir = args.Direction != Vector2.zero ? args.Direction : new Vector2(UnityEngine.Random.Range(-0.5f, 0.5f), -1.0f).normalized;
            transform.position = args.Position;
            facingAtSpawn = dir;
            // The opening animation comes from the event and does not loop.
            entity.PostSelfEvent(Events.AnimationChange, new AnimationChangingEventArgs() { AnimationName = args.Animation, Loop = false});
        }
        
        private void OnItemGifted(YagaEventArgs eventArgs)
        {
            var args = eventArgs as ItemGiftedEventArgs;
            ItemID = args.ItemId;
            LoadItemID();
            transform.position = args.Source;

            var targetEntity = Globals.Instance.EntityStore.GetEntityFromId(args.DestinationEntityId);
            var destTransform = targetEntity.transform;

            // The tween lasts as long as the give clip at its slowed rate, duration /
            // GiftingTimeScale. A 1 s clip at 0.5 takes 2 s, matching the TimeScale sent with the
            // animation change below.
            var animation = skeleton.skeleton.Data.FindAnimation("give");
            var duration = animation.duration;
            duration /= GiftingTimeScale;
            var mover = transform.DOMove(destTransform.position, duration).SetEase(GiftingEase);
            
            // Flips the skeleton when the target lies to the left of the item.
            var flipX = targetEntity.transform.position.x - transform.position.x < 0;
            skeleton.skeleton.flipX = flipX;
            // On arrival the destination entity receives the item with the source id attached, and
            // the object is recycled without waiting for any collect clip.
            mover.OnComplete(() =>
            {
                Globals.Instance.Events.PostPersistentEvent(ExternalEvents.ItemIdReceived, new ItemReceivedEventArgs() {EntityId = args.DestinationEntityId, ItemId = ItemID, SourceEntityId = args.SourceEntityId});
                DisableCollider();
                gameObject.Recycle();
            });
      
            entity.PostSelfEvent(Events.AnimationChange, new AnimationChangingEventArgs() { AnimationName = "give", Loop = false, TimeScale = GiftingTimeScale});
        }

        //*******************   UPDATE   ******************************//
        public override void OnUpdate()
        {
            base.OnUpdate();
            
            HandleItemMovement();

            // Runs after movement handling and retries whenever ItemID differs from the last
            // successful load.
            if (loadedIdemID != ItemID)
            {
                LoadItemID();
            }
        }

        private void HandleItemMovement() {
            if (!moving) {
                return;
            }
            // While the "Translation" event flag is on, the facing is forced back to the spawn
            // direction before the desired speed is computed.
            movementData.Facing = facingAtSpawn;
            movementData.ComputeDesiredSpeed();
        }
    }
}
