/*
 * The screen switches between three child menus by toggling their GameObjects from screenType.
 * OnMenuAdded sets screenType from the opening request, and ShowTab changes it from the prompts or
 * the tab buttons. Opening enters menu mode with the pause post-processing and resets every tab,
 * handing the player controller to the inventory and profile tabs. Closing hands control back to
 * the director's gameplay mode. Tab changes are dropped while navigation is disabled.
 */
using System;
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.ui.menus;
using yaga.code.game.ui;
using yaga.code.game.enums;
using yaga.code.game.utils;

namespace yaga.code.game
{
    /// <summary>
    /// The character screen opened from gameplay: the inventory, quests and profile tabs, one shown
    /// at a time. It opens on the tab a PresentCharacterScreenEventArgs request names, else on the
    /// inventory, and pauses gameplay while it is open.
    /// </summary>
    public class CharacterScreenManager : YagaShowHideScreenManager
    {
        [Header("Tabs")]
        public InventoryMenuManager InventoryMenu;
        public QuestMenuManager QuestMenu;
        public ProfileMenuManager ProfileMenu;

        [Header("Nav Prompts")]
        public ControllerAwarePrompt LeftTabPrompt;
        public ControllerAwarePrompt RightTabPrompt;

        private CharacterScreenType screenType;
        private bool tabNavigationEnabled = true;

        /// <summary>
        /// The prompt handlers are wired once here rather than on each opening, so repeated
        /// openings do not subscribe them again.
        /// </summary>
        private void Start()
        {
            LeftTabPrompt.OnUserAction += ChangeTabToLeft;
            RightTabPrompt.OnUserAction += ChangeTabToRight;
        }

        protected override void OnMenuAdded(YagaEventArgs eventArgs)
        {
            base.OnMenuAdded(eventArgs);
            YagaGame.Director.EnterMenuMode(PostProcType.PauseScreen);

            // Any other argument type, or null, falls back to the inventory tab.
            var args = eventArgs as PresentCharacterScreenEventArgs;
            screenType = args != null ? args.ScreenType : CharacterScreenType.CharacterScreenTypeInventory;

            UpdatePrompts(LeftTabPrompt.gameObject, RightTabPrompt.gameObject);
            InventoryMenu.UpdatePlayerController(playerController);
            InventoryMenu.ResetMenu();
            QuestMenu.ResetMenu();
            ProfileMenu.ResetMenu(playerController);
            // Navigation is turned back on at each opening, so a disabled state left over from the
            // previous opening does not carry over.
            EnableTabNavigation(true);
            UpdateTabs();
        }

        protected override void OnMenuClosing()
        {
            base.OnMenuClosing();
            YagaGame.Director.DoGameplay(true);
        }

        /// <summary>
        /// Off while a tab shows a screen of its own, such as the weapon details.
        /// </summary>
        public void EnableTabNavigation(bool enabled)
        {
            tabNavigationEnabled = enabled;
            // ShowTab checks the flag, so the tab buttons are blocked along with the prompts.
            LeftTabPrompt.enabled = enabled;
            RightTabPrompt.enabled = enabled;
        }

        public void ChangeTabToLeft(ControllerAwarePrompt sender)
        {
            // The count comes from the enum, so the cycle relies on the members running 0 to
            // count-1 in order.
            int count = Enum.GetNames(typeof(CharacterScreenType)).Length;
            // Adding count-1 instead of subtracting 1 keeps the operand non-negative. With 3 tabs,
            // from Inventory (0) this gives (0+2)%3 = 2, which is Profile.
            ShowTab((CharacterScreenType)(((int)screenType + count - 1) % count));
        }

        public void ChangeTabToRight(ControllerAwarePrompt sender)
        {
            int count = Enum.GetNames(typeof(CharacterScreenType)).Length;
            // Past the last tab it wraps around: from Profile (2), (2+1)%3 = 0, which is
            // Inventory.
            ShowTab((CharacterScreenType)(((int)screenType + 1) % count));
        }

        public void InventoryTabSelected()
        {
            ShowTab(CharacterScreenType.CharacterScreenTypeInventory);
        }

        public void QuestsTabSelected()
        {
            ShowTab(CharacterScreenType.CharacterScreenTypeQuests);
        }

        public void ProfileTabSelected()
        {
            ShowTab(CharacterScreenType.CharacterScreenTypeProfile);
        }

        private void ShowTab(CharacterScreenType type)
        {
            if (!tabNavigationEnabled)
                return;

            // The sound plays even when the chosen tab is already shown.
            YagaEventsHelper.PostUISoundEvent(UISfx.MenuMove);
            screenType = type;
            UpdateTabs();
        }

        /// <summary>
        /// The modulo keeps screenType within the three members, so exactly one tab is active after
        /// this.
        /// </summary>
        private void UpdateTabs()
        {
            InventoryMenu.gameObject.SetActive(screenType == CharacterScreenType.CharacterScreenTypeInventory);
            QuestMenu.gameObject.SetActive(screenType == CharacterScreenType.CharacterScreenTypeQuests);
            ProfileMenu.gameObject.SetActive(screenType == CharacterScreenType.CharacterScreenTypeProfile);
        }
    }
}
