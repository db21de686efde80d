/*
 * Drives the player character's held-equipment visuals from events posted to this entity. Tool,
 * hammer and magic item graphics go through the sibling EquipmentUtility, and hammer enhancement
 * effects live under a trail root attached to BoneTransform. Weapon and item change events swap
 * the graphics, an attack release hides the hammer and a cancel shows it again, and animation
 * events switch the trail on or off. The trail root is made the first time a hammer is set, and
 * every trail call does nothing until then. GetReferences must run before any event arrives, since
 * every graphics call goes through equipment.
 */
using UnityEngine;

using yaga.code.engine;
using yaga.code.game.user_data;
using yaga.code.game.scriptableobjects.crafting;
using yaga.code.game.utils;
using yaga.code.game.items;

namespace yaga.code.game.behaviours
{
    internal class IvanVisuals : YagaBehaviour
    {

        [Header("Hammer VFX")]
        public GameObject BoneTransform;

        /// <summary>
        /// Parent of the spawned enhancement head effects; CreateHammerTrail creates it once and
        /// afterwards only replaces its children.
        /// </summary>
        private GameObject trailRoot;
        private EquipmentUtility equipment;

        public override void GetReferences()
        {
            base.GetReferences();

            equipment = GetComponent<EquipmentUtility>();
        }

        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            base.OnSelfEvent(eventId, eventArgs);

            switch (eventId)
            {
                case EventId.Animation_Event:
                    OnAnimationEvent(eventArgs);
                    break;
                case EventId.Inventory_SecondaryWeaponChanged:
                    OnSecondaryWeaponChanged(eventArgs);
                    break;
                case EventId.Weapon_HammerChanged:
                    OnHammerChanged(eventArgs);
                    break;
                case EventId.Inventoy_MagicItemChanged:
                    OnMagicItemChanged(eventArgs);
                    break;
                case EventId.Combat_AttackReleased:
                    HammerReleasedHandler(eventArgs);
                    break;
                case EventId.Combat_AttackCanceled:
                    HammerReturnedHandler(eventArgs);
                    break;
            }
        }

        /// <summary>
        /// Unequips the current tool from the player inventory first, so that UpdateToolGraphics
        /// reads the updated equipped tool.
        /// </summary>
        public void ShowOldHand()
        {
            YagaGame.CurrentGame.Player.Inventory.UnequipTool(entity);
            equipment.SetOldHandVisibility(true);
            UpdateToolGraphics();
        }

        public void RefreshToolGraphics()
        {
            equipment.SetOldHandVisibility(false);
            UpdateToolGraphics();
        }

        private void OnAnimationEvent(YagaEventArgs eventArgs)
        {
            AnimationEventArgs args = eventArgs as AnimationEventArgs;
            // Only the "HammerTrailEnabled" event is handled here. IntParam 1 shows the trail and
            // any other value hides it, using the quick path that toggles the whole root instead
            // of fading each effect.
            if (args.AnimationEvent == "HammerTrailEnabled")
            {
                bool visible = args.IntParam == 1;
                ToggleHammerTrailVisibility(visible, true);
            }
        }

        private void OnSecondaryWeaponChanged(YagaEventArgs eventArgs)
        {
            WeaponChangedEventArgs args = eventArgs as WeaponChangedEventArgs;

            UpdateToolGraphics(args.NewWeapon);
            Globals.Instance.Events.PostPersistentEvent(EventId.Console_RequestHideHints);
        }

        private void OnHammerChanged(YagaEventArgs eventArgs)
        {
            WeaponChangedEventArgs args = eventArgs as WeaponChangedEventArgs;
            SetHammerGraphics(args.NewWeapon);
            ShowHammerInHand();
            Globals.Instance.Events.PostPersistentEvent(EventId.Console_RequestHideHints);
        }

        private void OnMagicItemChanged(YagaEventArgs eventArgs)
        {
            MagicItemChangedEventArgs args = eventArgs as MagicItemChangedEventArgs;
            UpdateMagicItemGraphics(args.MagicItemId);
            // After the graphics update, the same event args are posted again as a global
            // persistent event, so listeners outside this entity receive the change.
            Globals.Instance.Events.PostPersistentEvent(EventId.Inventoy_MagicItemChanged, eventArgs);
        }

        private void HideHammerInHand()
        {
            equipment.SetHammerVisibility(false);
            ToggleHammerTrailVisibility(false);
        }

        private void ShowHammerInHand()
        {
            Weapon hammer = YagaGame.CurrentGame.Player.Inventory.EquippedHammer;
            // With no hammer equipped, neither the hammer mesh nor the trail is shown.
            if (hammer == null) return;

            equipment.SetHammerVisibility(true);
            ToggleHammerTrailVisibility(true);
        }

        private void SetHammerGraphics(Weapon hammer)
        {
            equipment.SetHammerGraphics(hammer);
            CreateHammerTrail(hammer);
        }

        private void UpdateToolGraphics(Weapon weapon = null)
        {
            // A null weapon, whether omitted or passed in from an event, falls back to the tool
            // currently equipped in the inventory.
            if (weapon == null)
                weapon = YagaGame.CurrentGame.Player.Inventory.EquippedTool;

            equipment.SetToolGraphics(weapon);
        }

        private void UpdateMagicItemGraphics(string magicItemId = null)
        {
            Item item;
            // A null id reads the equipped magic item instead. If none is equipped, GetMagicItem
            // returns null and that null is passed on to SetMagicGraphics.
            if (magicItemId == null)
                item = GetMagicItem();
            else
                item = Globals.Content.Items.GetById(magicItemId);

            equipment.SetMagicGraphics(item);
        }

        private void HammerReleasedHandler(YagaEventArgs eventArgs)
        {
            HideHammerInHand();
        }

        private void HammerReturnedHandler(YagaEventArgs eventArgs)
        {
            ShowHammerInHand();
        }

        private Item GetMagicItem()
        {
            Inventory inventory = YagaGame.CurrentGame.Player.Inventory;
            if (string.IsNullOrEmpty(inventory.EquippedMagicItem)) return null;

            return Globals.Content.Items.GetById(inventory.EquippedMagicItem);
        }

        private void CreateHammerTrail(Weapon hammer)
        {
            // Old effects are recycled first so enhancement visuals never stack across hammer
            // changes. A null hammer leaves the root empty.
            ClearTrail();

            if (hammer == null) return;

            if (!trailRoot)
            {
                // Created at most once and parented to the bone with zero local offset, so the
                // effects follow the hammer head.
                trailRoot = new GameObject("hammer_head_vfx");
                trailRoot.transform.parent = BoneTransform.transform;
                trailRoot.transform.localPosition = Vector2.zero;
            }

            if (hammer != null)
            {
                // One effect is spawned for each forged enhancement whose definition exists and
                // has head visuals; any others are skipped.
                foreach (string enhancementId in hammer.Data.ForgedEnhancements)
                {
                    EnhancementDefinition enhancement = Globals.Content.Enhancements.GetById(enhancementId);
                    if (enhancement && enhancement.WeaponHeadVisuals != null)
                        enhancement.WeaponHeadVisuals.Spawn(trailRoot.transform);
                }
            }
        }

        private void ToggleHammerTrailVisibility(bool visibility, bool quick = false)
        {
            if (!trailRoot) return;

            // With quick set, the whole root is switched with SetActive. Otherwise each child's
            // HammerTrail fades in or out, so every child is expected to carry that component.
            if (quick)
                trailRoot.SetActive(visibility);
            else
            {
                foreach (Transform child in trailRoot.transform)
                {
                    HammerTrail effect = child.GetComponent<HammerTrail>();
                    if (visibility)
                        effect.FadeIn();
                    else
                        effect.FadeOut();
                }
            }
        }

        private void ClearTrail()
        {
            if (!trailRoot) return;

            foreach (Transform child in trailRoot.transform)
                child.Recycle();
        }
    }
}
