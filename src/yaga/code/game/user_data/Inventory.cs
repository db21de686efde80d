/*
 * Keeps a character's inventory in two layers. One is the serialized InventoryData taken from
 * CharacterData, which holds item stacks, weapon stacks with counts, equipped ids and talisman
 * slots. The other is runtime Weapon lists built from that data using content definitions. Equip
 * and unequip calls update both layers, swap the weapon's on-equip buffs on the entity's
 * BuffHolder, and post self and persistent events so listeners refresh. After construction the
 * runtime lists are empty until RestoreWeaponsAndItems rebuilds them and re-equips talismans,
 * objectives, the saved hammer, tool and magic item.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections.ObjectModel;
using yaga.code.game.scriptableobjects.crafting;
using yaga.code.game.user_data.data;
using yaga.code.engine;
using yaga.code.game.scriptableobjects;
using yaga.code.game.items;
using yaga.code.game.behaviours;
using yaga.code.game.utils;
using yaga.code.game.buffs;

namespace yaga.code.game.user_data
{
    [Serializable]
    public class Inventory
    {
        /// <summary>
        /// Runtime Weapon objects for Primary weapons, one per distinct UniqueId in
        /// inventoryData.Hammers. RestoreIvansWeapons rebuilds the list, and AddWeapon and
        /// RemoveHammer keep it in step.
        /// </summary>
        private List<Weapon> hammers;
        /// <summary>
        /// Runtime Weapon objects for Secondary weapons, kept one per distinct UniqueId in
        /// inventoryData.Tools in the same way as hammers.
        /// </summary>
        private List<Weapon> tools;
        
        private Weapon equippedHammer;
        /// <summary>
        /// It is set true only by equipping a Primary weapon, or by HammerReturnToHand while a
        /// hammer is equipped. Every path that clears equippedHammer also sets it false, so it is
        /// never true without a hammer.
        /// </summary>
        private bool isHammerInHand;
        private Weapon equippedTool;
        
        /// <summary>
        /// The serialized state read from CharacterData. Every stack count, equipped id and
        /// talisman slot is read from and written to this object.
        /// </summary>
        private InventoryData inventoryData;
        

        public Inventory(CharacterData characterData)
        {
            inventoryData = characterData.Inventory;

            // Creates empty weapon lists and leaves nothing equipped. Weapons appear only after
            // RestoreWeaponsAndItems or AddWeapon.
            ClearWeapons();
        }
        
        public bool IsHammerInHand => isHammerInHand;
        public Weapon EquippedHammer => equippedHammer;
        public Weapon EquippedTool => equippedTool;
        public string EquippedMagicItem => inventoryData.EquippedMagicItemId;

        /// <summary>
        /// Returns the ids of stacks whose content Item has the requested type, in stored order.
        /// Empty ids and ids the content library cannot resolve are skipped, so stale save entries
        /// never appear.
        /// </summary>
        public ReadOnlyCollection<string> GetInventoryItemIds(ContentLibrary content, Item.ItemType type)
        {
            List<string> list = new List<string>();
            foreach (var val in inventoryData.Items)
            {
                if(string.IsNullOrEmpty(val.ItemId))
                    continue;

                Item item = content.Items.GetById(val.ItemId);
                if(item == null)
                    continue;
                if (item.Type != type)
                    continue;
                list.Add(val.ItemId);
            }

            return list.AsReadOnly();
        }
        
        /// <summary>
        /// Snapshot of one item stack joined with its content definition, as built by
        /// GetInventoryItems.
        /// </summary>
        public class InventoryItemInfo
        {
            public string ItemId;
            public Item ItemData;
            public int Count;

            public override string ToString()
            {
                // Joins the id, the letter x and the count; an id "a" with Count 3 gives "ax3".
                return ItemId + "x" + Count;
            }
        }
        
        /// <summary>
        /// Same filter as GetInventoryItemIds, but each result also carries the stack count and the
        /// resolved Item definition.
        /// </summary>
        public ReadOnlyCollection<InventoryItemInfo> GetInventoryItems(ContentLibrary content, Item.ItemType type)
        {
            List<InventoryItemInfo> list = new List<InventoryItemInfo>();
            foreach (var val in inventoryData.Items)
            {
                Item item = content.Items.GetById(val.ItemId);
                if(item == null)
                    continue;
                if (item.Type != type)
                    continue;

                InventoryItemInfo info = new InventoryItemInfo
                {
                    ItemId = val.ItemId,
                    Count = val.Count,
                    ItemData = item,
                };
                
                list.Add(info);
                
            }

            return list.AsReadOnly();
        }


        /// <summary>
        /// The read-only wrappers are views over the live lists, so later adds and removals show
        /// through them.
        /// </summary>
        public ReadOnlyCollection<Weapon> Hammers => hammers.AsReadOnly();
        public ReadOnlyCollection<Weapon> Tools => tools.AsReadOnly();
        public ReadOnlyCollection<string> EquippedTalismans => inventoryData.EquipedTalismanIds.AsReadOnly();

        /// <summary>
        /// ClearWeapons runs first so that restoring more than once does not duplicate runtime
        /// weapons. Talismans and objectives are equipped before the weapons are rebuilt and
        /// equipped.
        /// </summary>
        public void RestoreWeaponsAndItems(Entity ivanEntity)
        {
            ClearWeapons();
            RestoreIvansTalismansAndObjectives(ivanEntity);
            RestoreIvansWeapons(ivanEntity);
        }

        public void HammerRemoveFromHand()
        {
            isHammerInHand = false;
        }

        /// <summary>
        /// Refuses when no hammer is equipped, which keeps IsHammerInHand from being true with an
        /// empty hammer slot.
        /// </summary>
        public void HammerReturnToHand()
        {
            if (equippedHammer == null)
                return;
            
            isHammerInHand = true;
        }

        /// <summary>
        /// Buffs sourced from the hammer are removed before the reference is dropped. The
        /// WeaponEquipped event goes to the entity and to the global queue with NewWeapon null, so
        /// listeners treat an unequip as equipping nothing.
        /// </summary>
        public void UnequipHammer(Entity entity)
        {
            if (equippedHammer == null)
                return;
            
            RemoveOnEquipEnhacementsBuffs(entity, equippedHammer);
            equippedHammer = null;
            isHammerInHand = false;
            inventoryData.EquippedHammerId = null;
            entity.PostSelfEvent((uint)GameEvents.GameActionsEvents.WeaponEquipped, new WeaponChangedEventArgs { NewWeapon = null });
            Globals.Instance.Events.PostPersistentEvent((uint)GameEvents.GameActionsEvents.WeaponEquipped, new WeaponChangedEventArgs { NewWeapon = null });
        }

        /// <summary>
        /// Mirrors UnequipHammer for the tool slot, but leaves isHammerInHand untouched.
        /// ToolEquiped is posted with NewWeapon null.
        /// </summary>
        public void UnequipTool(Entity entity)
        {
            if (equippedTool == null)
                return;
            
            RemoveOnEquipEnhacementsBuffs(entity, equippedTool);
            equippedTool = null;
            inventoryData.EquippedToolId = null;
            
            entity.PostSelfEvent((uint)GameEvents.GameActionsEvents.ToolEquiped, new WeaponChangedEventArgs { NewWeapon = null });
            Globals.Instance.Events.PostPersistentEvent((uint)GameEvents.GameActionsEvents.ToolEquiped, new WeaponChangedEventArgs { NewWeapon = null });
        }

        /// <summary>
        /// A null weapon is ignored, which lets RestoreIvansWeapons pass a lookup that found
        /// nothing. For each slot the previous weapon loses its buffs before it is replaced. For a
        /// WeaponType other than Primary or Secondary, no slot changes and eventType stays 0.
        /// </summary>
        public void EquipWeapon(Entity entity, Weapon weapon)
        {
            if (weapon == null)
                return;

            uint eventType = 0;
            
            switch (weapon.Definition.WeaponType)
            {
                case WeaponType.Primary:
                    
                    if (equippedHammer != null)
                    {
                        RemoveOnEquipEnhacementsBuffs(entity, equippedHammer);
                    }
                    
                    equippedHammer = weapon;
                    isHammerInHand = true;
                    inventoryData.EquippedHammerId = weapon.Data.UniqueId;
                    eventType = (uint)GameEvents.GameActionsEvents.WeaponEquipped;
                    break;
                case WeaponType.Secondary:
                    
                    if (equippedTool != null)
                    {
                        RemoveOnEquipEnhacementsBuffs(entity, equippedTool);
                    }
                    
                    equippedTool = weapon;
                    inventoryData.EquippedToolId = weapon.Data.UniqueId;
                    eventType = (uint)GameEvents.GameActionsEvents.ToolEquiped;
                    
                    // Only equipping a tool triggers the tool prompt on the entity's
                    // PlayerController.
                    YagaEventsHelper.ShowToolPrompt(entity.GetComponent<PlayerController>());
                    
                    break;
            }
            
            // The new weapon's buffs are added after the old weapon's buffs are removed. The
            // events are posted last, so listeners see the updated slot.
            AddOnEquipEnhacementsBuffs(entity, weapon);
            entity.PostSelfEvent(eventType, new WeaponChangedEventArgs { NewWeapon = weapon });
            Globals.Instance.Events.PostPersistentEvent(eventType, new WeaponChangedEventArgs { NewWeapon = weapon });
        }

        /// <summary>
        /// Adding a UniqueId already held only raises its Count; the runtime list gets a new Weapon
        /// only for a new UniqueId. With equip, the new Weapon w is equipped even when a stack
        /// existed; with save, the game is saved once the weapon is in.
        /// </summary>
        public void AddWeapon(Entity entity, WeaponData weaponData, bool equip = false, bool save = false)
        {
            // The Weapon is built before the duplicate check, so one is created even when only a
            // stack count changes.
            Weapon w = CreateWeapon(weaponData);
            List<InventoryData.InventoryWeapon> inventoryList = null;
            List<Weapon> tempList = null;
            switch (w.Definition.WeaponType)
            {
                case WeaponType.Primary:
                    inventoryList = inventoryData.Hammers;
                    tempList = hammers;
                    break;
                case WeaponType.Secondary:
                    inventoryList = inventoryData.Tools;
                    tempList = tools;
                    break;
            }
            
            // A weapon whose type maps to neither list is not stored, and the method returns
            // before any equip or save.
            if(inventoryList == null)
                return;
            
            //find
            InventoryData.InventoryWeapon checkSameUniqueId = inventoryList.Find(x => x.WeaponData.UniqueId == weaponData.UniqueId);
            // Matching is by UniqueId. Two weapons with the same UniqueId share one stack and one
            // runtime Weapon.
            if (checkSameUniqueId != null)
            {
                //if exist just increase
                checkSameUniqueId.Count++;
            }
            else
            {
                //create new one
                inventoryList.Add(new InventoryData.InventoryWeapon(weaponData));
                // Adding the runtime Weapon only together with a new stack keeps one Weapon per
                // UniqueId.
                tempList.Add(w);
            }
            
            if(equip)
                EquipWeapon(entity, w);

            if (save)
                YagaGame.SaveCurrentGameData();
        }

        /// <summary>
        /// Searches hammers first, then tools, by UniqueId, and returns null if neither list has a
        /// match.
        /// </summary>
        public Weapon GetWeapon(string weaponUniqueId)
        {
            Weapon w = hammers.Find(x => x.Data.UniqueId == weaponUniqueId);
            if (w == null)
            {
                w = tools.Find(x => x.Data.UniqueId == weaponUniqueId);
            }

            return w;
        }

        /// <summary>
        /// Matches Weapon.Id, not Data.UniqueId, and returns the first match in list order. GetTool
        /// works the same way on tools.
        /// </summary>
        public Weapon GetHammer(string weaponId)
        {
            return hammers.Find(x => x.Id == weaponId);
        }
        
        public Weapon GetTool(string weaponId)
        {
            return tools.Find(x => x.Id == weaponId);
        }

        /// <summary>
        /// Returns null when WeaponId has no definition in Globals.Content. Callers that add to the
        /// lists check for this.
        /// </summary>
        private Weapon CreateWeapon(WeaponData weaponData)
        {
            WeaponDefinition wDef = Globals.Content.Weapons.GetById(weaponData.WeaponId);
            if (wDef == null)
                return null;

            return new Weapon(weaponData, wDef);
        }

        /// <summary>
        /// Tools and hammers skip ids without a definition.
        /// </summary>
        private void RestoreIvansWeapons(Entity ivanEntity)
        {
            foreach (InventoryData.InventoryWeapon pair in inventoryData.Tools)
            {
                Weapon w = CreateWeapon(pair.WeaponData);
                if (w != null)
                {
                    tools.Add(w);
                }
            }
            
            foreach (InventoryData.InventoryWeapon pair in inventoryData.Hammers)
            {
                Weapon w = CreateWeapon(pair.WeaponData);
                if (w != null)
                {
                    hammers.Add(w);
                }
            }

            // If the saved hammer id matches no rebuilt hammer, the first hammer is used instead.
            // With no hammers, EquipWeapon receives null and nothing is equipped.
            if (inventoryData.EquippedHammerId != null)
            {
                Weapon hammer = hammers.Find(x => x.Data.UniqueId == inventoryData.EquippedHammerId);
                if (hammer == null && hammers.Count > 0)
                {
                    hammer = hammers[0];
                }
                EquipWeapon(ivanEntity, hammer);
            }

            if (inventoryData.EquippedToolId != null)
            {
                // The tool slot uses the same fallback: the saved id first, then the first tool,
                // then nothing.
                equippedTool = tools.Find(x => x.Data.UniqueId == inventoryData.EquippedToolId);
                if (equippedTool == null && tools.Count > 0)
                {
                    equippedTool = tools[0];
                }
                EquipWeapon(ivanEntity, equippedTool);
            }
            
            // The magic item is re-equipped only if the saved id is still held with a positive
            // count. Otherwise the saved id is left as it is.
            if (inventoryData.EquippedMagicItemId != null && HasItem(inventoryData.EquippedMagicItemId) && GetItemCount(inventoryData.EquippedMagicItemId) > 0)
            {
                EquipMagicItem(ivanEntity, inventoryData.EquippedMagicItemId);
            }
        }
        
        /// <summary>
        /// Returns true only when the equipped hammer was actually removed. ore_id is empty when no
        /// hammer is equipped. When the hammer's ore is "ore_none", ore_id is set to that value and
        /// false is returned.
        /// </summary>
        public bool DestroyEquipedHammer(Entity owner, out string ore_id)
        {
            if (equippedHammer == null)
            {
                ore_id = string.Empty;
                return false;
            }
            
            ore_id = equippedHammer.Data.OreId;
            if(ore_id == "ore_none")
                return false;

            // Each forged enhancement gets its own Chance100(15) roll. A success gives back one
            // item with that id, but only if the id resolves to a content Item.
            if (equippedHammer != null && equippedHammer.Data.ForgedEnhancements != null)
            {
                foreach (string e_id in equippedHammer.Data.ForgedEnhancements)
                {
                    if (MathHelpers.Chance100(15))
                    {
                        Item item = Globals.Content.Items.GetById(e_id);
                        if (item != null)
                        {
                            AddItem(item.Id, 1);
                        }
                    }
                }
            }
            
            // RemoveHammer unequips the hammer, because its UniqueId is the equipped id, and then
            // takes one from its stack.
            RemoveHammer(equippedHammer.Data.UniqueId, owner);
            return true;
        }

        /// <summary>
        /// Same contract as DestroyEquipedHammer, but nothing is returned to the inventory from the
        /// tool.
        /// </summary>
        public bool DestroyEquipedTool(Entity owner, out string ore_id)
        {
            if (equippedTool == null)
            {
                ore_id = string.Empty;
                return false;
            }
            
            ore_id = equippedTool.Data.OreId;
            if(ore_id == "ore_none")
                return false;
            
            RemoveTool(equippedTool.Data.UniqueId, owner);
            return true;
        }

        /// <summary>
        /// Reuses existing lists instead of replacing them. inventoryData is not touched, so the
        /// saved equipped ids survive for the restore that follows.
        /// </summary>
        private void ClearWeapons()
        {
            if (tools == null)
                tools = new List<Weapon>();
            else 
                tools.Clear();
            
            if (hammers == null)
                hammers = new List<Weapon>();
            else
                hammers.Clear();

            equippedHammer = null;
            isHammerInHand = false;
            equippedTool = null;
        }
        
        /// <summary>
        /// Looks up the stack by UniqueId and returns its count, or 0 when no stack exists.
        /// GetToolCount does the same for tools.
        /// </summary>
        public int GetHammerCount(WeaponData weaponData)
        {
            var wData = inventoryData.Hammers.Find(x => x.WeaponData.UniqueId == weaponData.UniqueId);
            if (wData != null)
                return wData.Count;
            
            return 0;
        }

        public int GetToolCount(WeaponData weaponData)
        {
            var wData = inventoryData.Tools.Find(x => x.WeaponData.UniqueId == weaponData.UniqueId);
            if (wData != null)
                return wData.Count;
            
            return 0;
        }

        /// <summary>
        /// Removes the enhancement id from the BuffEnhancements of every runtime hammer and tool
        /// whose Id equals the weaponType argument. Weapons with other Ids are left alone.
        /// </summary>
        public void RemoveBuffEnhacement(string weaponType, string enhancementId)
        {
            foreach (var h in hammers)
            {
                if (h.Id == weaponType)
                {
                    h.Data.BuffEnhancements.Remove(enhancementId);
                }
            }
                
            foreach (var t in tools)
            {
                if (t.Id == weaponType)
                 {
                     t.Data.BuffEnhancements.Remove(enhancementId);
                 }
            }
        }
        
        /// <summary>
        /// Buffs come from each forged enhancement's definition and then from the ore enhancement.
        /// Every OnEquipBuff is added with weapon.Id as its source. Any WeaponBuffEffect on a buff
        /// first gets the weapon's type. Ids with no definition add nothing.
        /// </summary>
        private void AddOnEquipEnhacementsBuffs(Entity entity, Weapon weapon)
        {
            BuffHolder holder = entity.GetComponent<BuffHolder>();
            foreach (string enhancementId in weapon.Data.ForgedEnhancements)
            {
                EnhancementDefinition enhDef = Globals.Content.Enhancements.GetById(enhancementId);
                if (enhDef)
                {
                    foreach (Buff buff in enhDef.OnEquipBuffs)
                    {
                        var weaponBuff = buff.GetComponent<WeaponBuffEffect>();
                        if (weaponBuff)
                        {
                            weaponBuff.WeaponType = weapon.Definition.WeaponType;
                        }
                        
                        holder.AddBuff(buff, weapon.Id);
                    }
                }
            }
            
            EnhancementDefinition oreDef = Globals.Content.Enhancements.GetById(weapon.Data.GetOreEnhancementId());
            if (oreDef)
            {
                foreach (Buff buff in oreDef.OnEquipBuffs)
                {
                    var weaponBuff = buff.GetComponent<WeaponBuffEffect>();
                    if (weaponBuff)
                    {
                        weaponBuff.WeaponType = weapon.Definition.WeaponType;
                    }
                    
                    holder.AddBuff(buff, weapon.Id);
                }
            }
        }

        /// <summary>
        /// Buffs are removed by source weapon.Id, not one by one. The definition lookups only
        /// decide whether the removal call is made at all.
        /// </summary>
        private void RemoveOnEquipEnhacementsBuffs(Entity entity, Weapon weapon)
        {
            BuffHolder holder = entity.GetComponent<BuffHolder>();
            foreach (string enhancementId in weapon.Data.ForgedEnhancements)
            {
                EnhancementDefinition enhDef = Globals.Content.Enhancements.GetById(enhancementId);
                if (enhDef)
                {
                    foreach (Buff buff in enhDef.OnEquipBuffs)
                    {
                        holder.RemoveBuffsFromSource(weapon.Id);
                    }
                }
            }

            EnhancementDefinition oreDef = Globals.Content.Enhancements.GetById(weapon.Data.GetOreEnhancementId());
            if (oreDef)
            {
                foreach (Buff buff in oreDef.OnEquipBuffs)
                {
                    holder.RemoveBuffsFromSource(weapon.Id);
                }
            }
        }

        /// <summary>
        /// Clears the saved magic item id. The event is posted only to the entity, not to the
        /// global persistent queue.
        /// </summary>
        public void UnequipMagicItem(Entity entity)
        {
            inventoryData.EquippedMagicItemId = null;
            entity.PostSelfEvent((uint) GameEvents.GameActionsEvents.MagicItemEquipped, new MagicItemChangedEventArgs { MagicItemId = null});
        }

        /// <summary>
        /// The id is stored without checking that it is held. RestoreIvansWeapons checks the count
        /// before calling this.
        /// </summary>
        public void EquipMagicItem(Entity targetEntity, string magicItemId)
        {
            inventoryData.EquippedMagicItemId = magicItemId;
            targetEntity.PostSelfEvent((uint) GameEvents.GameActionsEvents.MagicItemEquipped, new MagicItemChangedEventArgs { MagicItemId = magicItemId});
        }
        
        /// <summary>
        /// Adds to an existing stack or creates a new one with the given count. Both
        /// InventoryUpdated events are posted only when Globals.Instance exists, so the method also
        /// works before the globals are set up.
        /// </summary>
        public void AddItem(string itemId, int count = 1)
        {
            InventoryData.InventoryItem val = inventoryData.Items.Find(x => x.ItemId == itemId);
            if (val != null)
            {
                val.Count += count;
            }
            else
            {
                inventoryData.Items.Add(new InventoryData.InventoryItem(itemId, count));
            }
            
            //Inventory count update does not change the events. Send events to update whatever needs updating at once.
            if (Globals.Instance)
            {
                Globals.Instance.Events.PostPersistentEvent((uint)GameEvents.GameActionsEvents.InventoryUpdated, null);
                Globals.Instance.Events.PostPersistentEvent((uint)GameEvents.UIEvents.InventoryUpdated, null);
            }
        }
        
        public int GetItemCount(string itemId)
        {
            // An unknown id counts as 0. HasItem therefore returns false for missing items
            // whenever the requested count is positive.
            InventoryData.InventoryItem item = inventoryData.Items.Find(x => x.ItemId == itemId);
            return item == null ? 0 : item.Count;
        }
        
        public bool HasItem(string itemId, int count = 1)
        {
            return GetItemCount(itemId) >= count;
        }
        
        public void RemoveHammer(string hammerId, Entity owner, int amount = 1)
        {
            // Ids containing "_ore_none" are never removed.
            if(hammerId.Contains("_ore_none"))
                return;
            
            // Unequipping comes before the decrement, so the hammer leaves its slot even when
            // copies remain in the stack.
            if (inventoryData.EquippedHammerId != null && inventoryData.EquippedHammerId == hammerId)
            {
                UnequipHammer(owner);
            }
            
            // The stack is expected to exist for hammerId. Once its count reaches 0, both the
            // stack and one runtime Weapon with that UniqueId are removed.
            InventoryData.InventoryWeapon item = inventoryData.Hammers.Find(x => x.WeaponData.UniqueId == hammerId);
            item.Count -= amount;

            if (item.Count <= 0)
            {
                inventoryData.Hammers.Remove(item);
                
                for (int i = hammers.Count - 1; i >= 0; --i)
                {
                    if (hammers[i].Data.UniqueId == hammerId)
                    {
                        hammers.RemoveAt(i);
                        break;
                    }
                }
            }
            
            //Inventory count update does not change the events. Send events to update whatever needs updating at once.
            if (Globals.Instance)
            {
                Globals.Instance.Events.PostPersistentEvent((uint)GameEvents.UIEvents.InventoryUpdated, null);
            }
        }
        
        /// <summary>
        /// Mirrors RemoveHammer for the tool slot and tool stacks, including the "_ore_none" guard
        /// and the unequip before the decrement.
        /// </summary>
        public void RemoveTool(string toolId, Entity owner, int amount = 1)
        {
            if(toolId.Contains("_ore_none"))
                return;
            
            if (inventoryData.EquippedToolId != null && inventoryData.EquippedToolId == toolId)
            {
                UnequipTool(owner);
            }
            
            InventoryData.InventoryWeapon item = inventoryData.Tools.Find(x => x.WeaponData.UniqueId == toolId);
            item.Count -= amount;

            if (item.Count <= 0)
            {
                inventoryData.Tools.Remove(item);
                for (int i = tools.Count - 1; i >= 0; --i)
                {
                    if (tools[i].Data.UniqueId == toolId)
                    {
                        tools.RemoveAt(i);
                        break;
                    }
                }
            }
            
            //Inventory count update does not change the events. Send events to update whatever needs updating at once.
            if (Globals.Instance)
            {
                Globals.Instance.Events.PostPersistentEvent((uint)GameEvents.UIEvents.InventoryUpdated, null);
            }
        }

        /// <summary>
        /// Candidates are equipped talisman ids that are non-empty, resolve to content Items and
        /// are not CannotBeLost. One candidate is picked at random and one is taken from its stack.
        /// The notification is shown only when owner is not null.
        /// </summary>
        public void RemoveRandomTalisman(Entity owner)
        {
            var talismans = YagaGame.CurrentGame.Player.Inventory.EquippedTalismans;
            if(talismans == null)
                return;

            List<Item> lostTalismans = new List<Item>();
            foreach (string id in talismans)
            {
                if(string.IsNullOrEmpty(id))
                    continue;

                var ti = Globals.Content.Items.GetById(id);
                if(ti == null)
                    continue;
                
                if(ti.CannotBeLost)
                    continue;
                
                lostTalismans.Add(ti);
            }
            
            if (lostTalismans.Count > 0)
            {
                Item targetTalisman = lostTalismans.RandomElement();
                if (targetTalisman != null)
                {
                    RemoveItem(targetTalisman.Id, owner);
                    
                    if (owner != null)
                    {
                        Globals.Instance.GameActions.ShowItemLostNotification(
                            owner.transform.position, targetTalisman.Type, 0, "-" + targetTalisman.DisplayName);
                    }
                }
            }
            
            
        }

        /// <summary>
        /// An unknown id returns without posting any event. An amount of -1 removes the whole
        /// stack: with Count 4, amount becomes 4, Count drops to 0 and the stack is deleted.
        /// </summary>
        public void RemoveItem(string itemId, Entity owner, int amount = 1)
        {
            InventoryData.InventoryItem item = inventoryData.Items.Find(x => x.ItemId == itemId);
            if(item == null)
                return;
            
            if (amount == -1)
                amount = item.Count;
            
            item.Count -= amount;
            // When a stack empties, the equipped magic item and any talisman slot that refer to it
            // are unequipped, so no equipped id points at an item that is gone.
            if (item.Count <= 0)
            {
                inventoryData.Items.Remove(item);
                
                //If the removed item is the currently equipped magic item, unequip it
                if (itemId == inventoryData.EquippedMagicItemId)
                {
                    UnequipMagicItem(owner);
                }
                
                //If the removed item is an equipped talisman, unequip it
                if (inventoryData.EquipedTalismanIds.Contains(itemId))
                {
                    UnequipTalisman(itemId, owner);
                }
            }

            //Inventory count update does not change the events. Send events to update whatever needs updating at once.
            if (Globals.Instance)
            {
                Globals.Instance.Events.PostPersistentEvent((uint)GameEvents.UIEvents.InventoryUpdated, null);
            }
        }

        /// <summary>
        /// Overwrites the count of an existing stack and keeps the stack even at 0. A missing id
        /// goes through AddItem, which posts its own events before the UI event here.
        /// </summary>
        public void SetItemCount(string itemId, int count)
        {
            InventoryData.InventoryItem item = inventoryData.Items.Find(x => x.ItemId == itemId);
            if (item != null)
            {
                item.Count = count;
            }
            else
            {
                AddItem(itemId, count);
            }
            
            Globals.Instance.Events.PostPersistentEvent((uint)GameEvents.UIEvents.InventoryUpdated, null);
        }

        public bool TalismanIsEquiped(string talismanID)
        {
            return inventoryData.EquipedTalismanIds.Contains(talismanID);
        }

        /// <summary>
        /// Checks the first three slots, clears the first one equal to the id to string.Empty and
        /// calls Item.Unequip. The list must have at least three slots and the id must resolve to a
        /// content Item. Returns false when no slot matches.
        /// </summary>
        public bool UnequipTalisman(string talismanID, Entity owner)
        {
            for (int i = 0; i < 3; i++)
            {
                if (inventoryData.EquipedTalismanIds[i] == talismanID)
                {
                    inventoryData.EquipedTalismanIds[i] = string.Empty;
                    Item target = Globals.Content.Items.GetById(talismanID);
                    target.Unequip(owner);
                    
                    Globals.Instance.Events.PostPersistentEvent((uint)GameEvents.UIEvents.InventoryUpdated, null);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Fills the first null or empty slot among three and calls Item.Equip, returning false
        /// when all three are taken. It does not check whether the id is already in another slot.
        /// </summary>
        public bool EquipTalisman(string talismanID, Entity owner)
        {
            for (int i = 0; i < 3; i++)
            {
                if (inventoryData.EquipedTalismanIds[i] == null || inventoryData.EquipedTalismanIds[i] == string.Empty)
                {
                    inventoryData.EquipedTalismanIds[i] = talismanID;
                    Item target = Globals.Content.Items.GetById(talismanID);
                    target.Equip(owner);
                    
                    Globals.Instance.Events.PostPersistentEvent((uint)GameEvents.UIEvents.InventoryUpdated, null);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Re-applies Equip for each talisman in a non-empty slot and for every held item of type
        /// Objective. Objective items therefore act as equipped whenever they are in the inventory.
        /// </summary>
        private void RestoreIvansTalismansAndObjectives(Entity ivanEntity)
        {
            foreach (string s in inventoryData.EquipedTalismanIds)
            {
                if (string.IsNullOrEmpty(s))
                    continue;

                Item item = Globals.Content.Items.GetById(s);
                if (item == null)
                    continue;

                item.Equip(ivanEntity);
            }
            
            foreach (InventoryData.InventoryItem pair in inventoryData.Items)
            {
                if (string.IsNullOrEmpty(pair.ItemId))
                    continue;

                Item item = Globals.Content.Items.GetById(pair.ItemId);
                if (item == null)
                    continue;

                if (item.Type == Item.ItemType.Objective)
                {
                    item.Equip(ivanEntity);
                }
            }
        }
    }
}
