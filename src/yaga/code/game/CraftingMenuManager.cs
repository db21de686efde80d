/*
 * Drives a two-step crafting screen, blueprint choice and then component selection, by toggling
 * which child manager's GameObject is active. Opening with CraftingUIRequestedArgs that carry a
 * player controller switches post-processing, plays a sound, resets selection state and records
 * the forge type. The closeActionIsCancelled flag decides whether closing posts
 * CancelCraftingMenu. A user close or CancelCraftingScreen posts it, while
 * HideCraftingScreenForAnimation suppresses it.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.ui.menus;
using yaga.code.game.enums;
using yaga.code.game.scriptableobjects.crafting;
using yaga.code.game.utils;

namespace yaga.code.game
{
    public class CraftingMenuManager : YagaShowHideScreenManager
    {
        [Header("Managers")]
        public BlueprintsMenuManager BlueprintsManager;
        public ComponentsSelectionManager SelectionManager;
        [HideInInspector] public ForgeType ForgeType;

        [HideInInspector] public WeaponDefinition weaponDef;
        /// <summary>
        /// Reused across openings and emptied in place by ResetMenu rather than replaced.
        /// </summary>
        [HideInInspector] public System.Collections.Generic.List<string> selectedEnhancements;

        #region LOGIC
        /// <summary>
        /// Defaults to true, so any close not routed through HideCraftingScreenForAnimation is
        /// treated as a cancel.
        /// </summary>
        bool closeActionIsCancelled = true;

        protected override void OnMenuAdded(YagaEventArgs eventArgs) {
            base.OnMenuAdded(eventArgs);

            CraftingUIRequestedArgs args = eventArgs as CraftingUIRequestedArgs;
            // Other argument types or a missing controller leave the menu state untouched, though
            // the base handler still runs.
            if (args != null && args.PlayerController != null) {
                Globals.Instance.PostProcEffects.TransitionTo(PostProcType.Regular);

                YagaEventsHelper.PostUISoundEvent(UISfx.RadialWheelOpen);
                // Must precede ResetMenu, whose GoToBlueprintChoice hands the stored
                // playerController to BlueprintsManager.
                UpdatePlayerController(args.PlayerController);
                ResetMenu();
                BlueprintsManager.ResetMenu(this);
                // Assigned after both resets, so anything those calls read sees the previous forge
                // type.
                ForgeType = args.ForgeType;
            }
        }

        protected override void OnMenuClosing() {
            base.OnMenuClosing();
            Globals.Instance.PostProcEffects.TransitionTo(PostProcType.None);

            // Post-processing is cleared on every close, but the cancel event is posted only when
            // the flag is still true.
            if (closeActionIsCancelled) {
                Globals.Instance.Events.PostPersistentEvent(GameEvent.CancelCraftingMenu, null);
            }
        }

        public void ResetMenu() {
            weaponDef = null;
            // Clearing keeps the same list instance for anyone holding a reference.
            if (selectedEnhancements != null) {
                selectedEnhancements.Clear();
            } else {
                selectedEnhancements = new System.Collections.Generic.List<string>();
            }

            GoToBlueprintChoice();
            // Restored so a later close counts as a cancel again.
            closeActionIsCancelled = true;
        }

        public void UpdatePlayerController(yaga.code.game.behaviours.PlayerController playerController) {
            this.playerController = playerController;
            UpdateNavigationControllers(playerController);
        }

        public void GoToBlueprintChoice() {
            // The user may close the screen only at the blueprint step.
            ScreenCanBeClosedByUser = true;
            BlueprintsManager.gameObject.SetActive(true);
            SelectionManager.gameObject.SetActive(false);
            BlueprintsManager.UpdatePlayerController(playerController);
        }
        
        public void GoToComponentsChoice(WeaponDefinition selectedBlueprint) {
            // During component selection, closing must go through CancelCraftingScreen or
            // HideCraftingScreenForAnimation.
            ScreenCanBeClosedByUser = false;
            weaponDef = selectedBlueprint;
            BlueprintsManager.gameObject.SetActive(false);
            SelectionManager.gameObject.SetActive(true);
            SelectionManager.ResetMenu(this, playerController, weaponDef);
        }
        #endregion

        public void CancelCraftingScreen() {
            closeActionIsCancelled = true;
            CloseMenu();
        }

        public void HideCraftingScreenForAnimation() {
            // The flag stays false until ResetMenu or CancelCraftingScreen sets it back, so this
            // close posts no CancelCraftingMenu.
            closeActionIsCancelled = false;
            CloseMenu();
        }
    }
}
