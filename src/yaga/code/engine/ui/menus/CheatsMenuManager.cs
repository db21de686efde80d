/*
 * Debug menu whose public methods each apply one cheat to the running game. They toggle god mode,
 * add bad luck, XP, coins and body parts, fill the inventory with items and every weapon in six
 * ore variants, unlock tools and challenge quests, and toggle UI, localisation helpers or demo
 * mode. Most methods finish with a floating notification at the player entity's position.
 * ToggleModeMode and ResetGameData instead close this menu, drop main_menu through both an event
 * and the screen stack, and then hand control to the Director to reload the save or reset data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using yaga.code.engine.systems;
using yaga.code.game.behaviours;
using yaga.code.game.items;
using yaga.code.game.scriptableobjects.crafting;
using yaga.code.game.user_data;
using yaga.code.game.user_data.data;
using yaga.code.game.utils;

namespace yaga.code.engine.ui.menus
{
    /// <summary>
    /// Serializable so lists of it can be edited in the inspector. It pairs an item id with a
    /// charge count that defaults to 1.
    /// </summary>
    [Serializable]
    public class ItemToBeAdded
    {
        public string ItemId;
        public int Charges = 1;
    }
    
    public class CheatsMenuManager : YagaShowHideScreenManager
    {
        public GameObject BackIndicator;
        public GameObject SelectIndicator;
        
        [Header("Adjust cheats")]
        public List<ItemToBeAdded> ListOfItems;
        public List<string> ListOfTalismans;
        public List<string> ListOfOres;
        public List<string> ListOfEnhancements;
        /// <summary>
        /// Deltas, not totals: AddGold posts them as change events.
        /// </summary>
        public int GoldToBeAdded = 100;
        public int BodyPartsToBeAdded = 100;

        protected override void OnStart()
        {
            base.OnStart();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
        }
        
        protected override void OnMenuAdded(YagaEventArgs eventArgs)
        {
            base.OnMenuAdded(eventArgs);
            // Refreshes the back and select prompts each time this menu is pushed.
            UpdatePrompts(BackIndicator, SelectIndicator);
        }

        public void GodModeToggle()
        {
            CharacterStats stats = playerController.Entity.GetComponent<CharacterStats>();
            // The willpower refill runs in both directions, so switching god mode off also
            // restores 999 willpower.
            stats.GodMode = !stats.GodMode;
            stats.RecoverWillpower( 999.0f);
            
            Globals.Instance.GameActions.ShowNotification(
                playerController.Entity.transform.position, "God: " + stats.GodMode);
        }

        public void AddBadLuck()
        {
            CharacterStats stats = playerController.Entity.GetComponent<CharacterStats>();
            // Adds a fixed 13.0 of bad luck, tagged with the source string "Undefined".
            stats.IncreaseBadLuck(13.0f, "Undefined");

            Globals.Instance.GameActions.ShowNotification(
                playerController.Entity.transform.position, "+ bad luck");
        }

        public void AddXP()
        {
            CharacterStats stats = playerController.Entity.GetComponent<CharacterStats>();
            stats.AddXP(999.0f);
            
            Globals.Instance.GameActions.ShowNotification(
                playerController.Entity.transform.position, "+ xp");
        }

        public void ToggleUI()
        {
            // CoinCountDisplayManager reads this flag every frame and keeps its canvas off while
            // it is true.
            YagaGame.MetaData.Settings.IsUIHidden 
                = !YagaGame.MetaData.Settings.IsUIHidden;
        }

        public void AddGold()
        {
            Entity player = playerController.Entity;
            // Counts are not written directly here. The player entity receives CoinsChanged and
            // BodyPartsChanged events carrying the deltas, and whichever handler listens applies
            // them. No notification is shown for this cheat.
            player.PostSelfEvent(YagaEvents.CoinsChanged, new CoinsChangedEventArgs { CoinsDelta = GoldToBeAdded});
            player.PostSelfEvent(YagaEvents.BodyPartsChanged, new BodyPartsChangedEventArgs { BodyPartsDelta = BodyPartsToBeAdded});
        }
        
        public void PopulateInventory ()
        {
            foreach (Item item in Globals.Instance.ContentLibrary.Items.Items)
            {
                // Any library item whose asset name contains "body_part" is skipped. Every other
                // item is added with a quantity of 3.
                if (item.name.Contains("body_part"))
                {
                    continue;
                }
                
                YagaGame.CurrentGame.Player.Inventory.AddItem(item.name, 3);
            }
            
            // Weapons are added as well, so one call also gives the full set of hammers and tools.
            AddHammers();
            AddTools();
            
            Globals.Instance.GameActions.ShowNotification(
                playerController.Entity.transform.position, "+ items");
        }
        
        public void AddHammers()
        {
            // Uses player 0 from the global game state rather than playerController. The same six
            // ore variants are added here, starting with "ore_none".
            Entity player = Globals.Instance.CurentGameState.GetPlayer(0).Entity;
            Inventory inventory = YagaGame.CurrentGame.Player.Inventory;
            
            inventory.AddWeapon(player, new WeaponData("hammer", "ore_none"), false);
            inventory.AddWeapon(player, new WeaponData("hammer", "ore_iron"), false);
            inventory.AddWeapon(player, new WeaponData("hammer", "ore_bronze"), false);
            inventory.AddWeapon(player, new WeaponData("hammer", "ore_copper"), false);
            inventory.AddWeapon(player, new WeaponData("hammer", "ore_silver"), false);
            inventory.AddWeapon(player, new WeaponData("hammer", "ore_gold"), false);
        }
        
        public void AddTools()
        {
            Entity player = Globals.Instance.CurentGameState.GetPlayer(0).Entity;
            Inventory inventory = YagaGame.CurrentGame.Player.Inventory;

            foreach (WeaponDefinition wpn in Globals.Instance.ContentLibrary.Weapons.Items)
            {
                // The hammer is skipped because AddHammers covers it, so PopulateInventory adds
                // each weapon's six variants once.
                if (wpn.name != "hammer")
                {
                    inventory.AddWeapon(player, new WeaponData(wpn.name, "ore_none"), false);
                    inventory.AddWeapon(player, new WeaponData(wpn.name, "ore_iron"), false);
                    inventory.AddWeapon(player, new WeaponData(wpn.name, "ore_bronze"), false);
                    inventory.AddWeapon(player, new WeaponData(wpn.name, "ore_copper"), false);
                    inventory.AddWeapon(player, new WeaponData(wpn.name, "ore_silver"), false);
                    inventory.AddWeapon(player, new WeaponData(wpn.name, "ore_gold"), false);
                }
            }
        }
        
        public void UnlockTools()
        {
            foreach (WeaponDefinition wpn in Globals.Instance.ContentLibrary.Weapons.Items)
            {
                // Each weapon definition supplies its own unlock flag name, which is set to "true"
                // in the world flags.
                string flagName = wpn.GetUnlockFlag();
                YagaGame.CurrentGame.WorldFlags.InitializeFlag(flagName, "true");
            }
            
            Globals.Instance.GameActions.ShowNotification(
                playerController.Entity.transform.position, "+ tools unlock");
        }
        
        public void UnlockLootChallenges()
        {
            // The quest is started first, then its enabled flag is set for each of the five
            // regions. UnlockRampageChallenges repeats the same pattern for "challenge_rampage".
            YagaGame.CurrentGame.Narrative.StartQuest("challenge_loot");
            YagaGame.CurrentGame.Narrative.SetQuestFlag("challenge_loot", "forest.loot.enabled", "true");
            YagaGame.CurrentGame.Narrative.SetQuestFlag("challenge_loot", "farms.loot.enabled", "true");
            YagaGame.CurrentGame.Narrative.SetQuestFlag("challenge_loot", "swamp.loot.enabled", "true");
            YagaGame.CurrentGame.Narrative.SetQuestFlag("challenge_loot", "winter.loot.enabled", "true");
            YagaGame.CurrentGame.Narrative.SetQuestFlag("challenge_loot", "deadwoods.loot.enabled", "true");
            
            Globals.Instance.GameActions.ShowNotification(
                playerController.Entity.transform.position, "+ loot unlock");
        }
        
        public void UnlockRampageChallenges()
        {
            YagaGame.CurrentGame.Narrative.StartQuest("challenge_rampage");
            YagaGame.CurrentGame.Narrative.SetQuestFlag("challenge_rampage", "forest.rampage.enabled", "true");
            YagaGame.CurrentGame.Narrative.SetQuestFlag("challenge_rampage", "farms.rampage.enabled", "true");
            YagaGame.CurrentGame.Narrative.SetQuestFlag("challenge_rampage", "swamp.rampage.enabled", "true");
            YagaGame.CurrentGame.Narrative.SetQuestFlag("challenge_rampage", "winter.rampage.enabled", "true");
            YagaGame.CurrentGame.Narrative.SetQuestFlag("challenge_rampage", "deadwoods.rampage.enabled", "true");
            
            Globals.Instance.GameActions.ShowNotification(
                playerController.Entity.transform.position, "+ rampage unlock");
        }

        public void ToggleLocHelpers()
        {
            // Only flips the setting in memory. Unlike ToggleModeMode, nothing is saved here.
            if (YagaGame.MetaData != null)
            {
                YagaGame.MetaData.Settings.ShowLocHelpers = !YagaGame.MetaData.Settings.ShowLocHelpers;
            }
            
            Globals.Instance.GameActions.ShowNotification(
                playerController.Entity.transform.position, "LOC Helpers: " + YagaGame.MetaData.Settings.ShowLocHelpers);
        }
        
        public void ToggleModeMode()
        {
            if (YagaGame.MetaData != null)
            {
                // The new demo mode value is written out with SaveSettingsData(true) before the
                // game reloads.
                YagaGame.MetaData.Settings.IsDemoMode = !YagaGame.MetaData.Settings.IsDemoMode;
                YagaGame.MetaData.SaveSettingsData(true);
            }
            
            // Closes this menu, posts a persistent RemoveMenu for main_menu and also removes that
            // screen from the stack directly. The stack therefore no longer lists main_menu when
            // LoadActiveSaveGame runs.
            CloseMenu();
            Globals.Instance.Events.PostPersistentEvent(
                YagaEvents.RemoveMenu, 
                new UIRequestedEventArgs { MenuName = "main_menu" }
                );
            
            YagaScreenManagement.ScreenManagementGlobals.ScreenStack.Remove(
                YagaScreenManagement.ScreenIds.GetScreen("main_menu"));

            YagaGame.Director.LoadActiveSaveGame();
        }
        
        public void ResetGameData()
        {
            // Uses the same teardown as ToggleModeMode, then asks the Director to reset the data
            // instead of reloading.
            CloseMenu();
            Globals.Instance.Events.PostPersistentEvent(
                YagaEvents.RemoveMenu, 
                new UIRequestedEventArgs { MenuName = "main_menu" }
            );
            
            YagaScreenManagement.ScreenManagementGlobals.ScreenStack.Remove(
                YagaScreenManagement.ScreenIds.GetScreen("main_menu"));

            YagaGame.Director.MenuResetData();
        }
    }
}
