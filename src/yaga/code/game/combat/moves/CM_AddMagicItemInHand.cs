/*
 * Swaps Spine attachments on the source entity's current skeleton for the length of the move. On
 * start it hides the hammer slot and shows the equipped magic item. On end or cancel it restores
 * the equipped hammer's attachment and sets the item slot back to its missing attachment.
 */
using System;
using Spine.Unity;
using UnityEngine;
using yaga.code.game.behaviours;
using yaga.code.game.combat.datatypes;
using yaga.code.game.items;
using yaga.code.game.user_data;
using yaga.code.game.utils;

namespace yaga.code.game.combat.moves
{
    class CM_AddMagicItemInHand : CombatMoveScript
    {
        public CM_AddMagicItemInHand()
        {
        }

        SkeletonAnimation GetSkeleton()
        {
            // The skeleton is read again on every call, not cached.
            AnimationPlayback animPlayback = sourceEntity.GetComponent<AnimationPlayback>();
            return animPlayback.CurrentSkeleton;
        }
        void SetAttachment(string slotName, string attachmentName)
        {
            var skeletonAnimation = GetSkeleton();
            skeletonAnimation.skeleton.SetAttachment(slotName, attachmentName);
        }

        private void RemoveItemFromHand()
        {
            // Sets the item slot to the attachment named missing_magic_item.
            SetAttachment("magic_item_in_hand", "missing_magic_item");
        }

        private void AddItemToHand()
        {
            Inventory inventory = YagaGame.CurrentGame.Player.Inventory;

            string slot = "magic_item_in_hand";
            // The item is found by the id stored in the player's inventory, not the source
            // entity's.
            Item equipedItem = Globals.Content.Items.GetById(inventory.EquippedMagicItem);
            AddSpriteToSkeleton(slot, equipedItem.SpineSprite);
            SetAttachment(slot, equipedItem.SpineSprite.name);
        }

        void RemoveHammerFromHand()
        {
            SetAttachment("ivan_hammer", "missing_hammer");
        }

        void AddSpriteToSkeleton(string slot, Sprite sprite)
        {
            throw new Exception("Dana: fix spine sprite replacement here");
        }

        void AddHammerInHand()
        {
            Weapon equipedHammer = GetEquippedHammer();
            // The attachment is named after the hammer's sprite, so the skeleton needs an
            // attachment with that name.
            SetAttachment("ivan_hammer", equipedHammer.SpineSprite.name);
        }

        public override void OnCombatMoveStart()
        {
            base.OnCombatMoveStart();
            // The hammer is hidden before the item is shown.
            RemoveHammerFromHand();
            AddItemToHand();
        }

        public override void OnCombatMoveEnd()
        {
            base.OnCombatMoveEnd();
            // End and cancel share the same restore steps, so the hammer returns either way.
            AddHammerInHand();
            RemoveItemFromHand();
        }

        public override void OnCanceled()
        {
            base.OnCanceled();
            AddHammerInHand();
            RemoveItemFromHand();
        }

        private Weapon GetEquippedHammer()
        {
            Inventory inventory = YagaGame.CurrentGame.Player.Inventory;
            // Reads the current game's player inventory, whichever entity runs the move.
            return inventory.EquippedHammer;
        }
    }
}
