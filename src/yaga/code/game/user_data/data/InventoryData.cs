/*
 * Serializable inventory for a save. It holds the equipped hammer, tool, magic item and talisman
 * slots; hammers and tools owned as WeaponData with counts; other items as id and count; and
 * kopeks and body parts. SetDefaults builds the starting loadout, and adds extra money, magic
 * items, enhancements and four tools when game metadata reports demo mode.
 */
using System;
using System.Collections.Generic;
using yaga.code.engine.character_controller.scripts.data;
using yaga.code.game.scriptableobjects;
using yaga.code.game.utils;

namespace yaga.code.game.user_data.data
{
    [Serializable]
    public class InventoryData
    {
        [Serializable]
        public class InventoryItem
        {
            public string ItemId;
            /// <summary>
            /// Both constructors set Count explicitly; the id-only one uses 1.
            /// </summary>
            public int Count = 1;

            public InventoryItem(string id)
            {
                ItemId = id;
                Count = 1;
            }

            public InventoryItem(string id, int count)
            {
                ItemId = id;
                Count = count;
            }

            public override string ToString()
            {
                return $"{ItemId}x{Count}";
            }
        }
        [Serializable]
        public class InventoryWeapon
        {
            public WeaponData WeaponData;
            public int Count;

            public InventoryWeapon(WeaponData weaponData)
            {
                WeaponData = weaponData;
                Count = 1;
            }

            public override string ToString()
            {
                // Prints the weapon's unique id and count, for example "hammerx2" style output.
                return $"{WeaponData.UniqueId}x{Count}";
            }
        }
		public string EquippedHammerId;
		public string EquippedToolId;
		public string EquippedMagicItemId;
		public List<string> EquipedTalismanIds;

		public List<InventoryWeapon> Hammers;
		public List<InventoryWeapon> Tools;
		public List<InventoryItem> Items;
		public int Kopeks;
		public int BodyParts;

		public InventoryData()
		{
			SetDefaults();
		}

		/// <summary>
		/// Replaces every list and value, so calling it again resets the inventory entirely.
		/// Outside demo mode the result is one hammer, one iron ore, one bronze ore, three magic
		/// bread and zero kopeks and body parts.
		/// </summary>
		public void SetDefaults()
		{
			Kopeks = 0;
			BodyParts = 0;

			WeaponData hammerData = new WeaponData("hammer", "ore_none", null, null);

			Hammers = new();
			Tools = new();
			Items = new();
			Hammers.Add(new InventoryWeapon(hammerData));
			Items.Add(new InventoryItem("ore_iron", 1));
            Items.Add(new InventoryItem("ore_bronze", 1));
			Items.Add(new InventoryItem("magic_bread", 3));

			// The null check lets defaults be built before game metadata exists; that case gets
			// the plain loadout.
			if (YagaGame.MetaData != null && YagaGame.MetaData.Settings.IsDemoMode)
			{
				Kopeks = 199;
				Items.Add(new InventoryItem("magic_blinding_flash", 5));
				Items.Add(new InventoryItem("magic_fresh_water", 5));

				Items.Add(new InventoryItem("enhancement_hammer_attack_nearest"));
				Items.Add(new InventoryItem("enhancement_hammer_bouncer"));
				Items.Add(new InventoryItem("enhancement_hammer_chain"));

				Items.Add(new InventoryItem("enhancement_hammer_teleport"));
				Items.Add(new InventoryItem("enhancement_chain_lightning"));

				WeaponData data1 =
				    new WeaponData("tool_cartwheel", "ore_iron", null, null);
				WeaponData data2 =
				    new WeaponData("tool_bearpaw", "ore_silver", null, null);
				WeaponData data3 =
				    new WeaponData("tool_chained_fork", "ore_copper", null, null);
				WeaponData data4 =
				    new WeaponData("tool_sickle", "ore_gold", null, null);
				Tools.Add(new InventoryWeapon(data1));
				Tools.Add(new InventoryWeapon(data2));
				Tools.Add(new InventoryWeapon(data3));
				Tools.Add(new InventoryWeapon(data4));
			}

			// The equipped id comes from the same WeaponData added to Hammers, so it always
			// matches the starting hammer entry. No tool is equipped, and magic bread is the
			// equipped magic item.
			EquippedHammerId = hammerData.UniqueId;
			EquippedToolId = null;
			EquippedMagicItemId = "magic_bread";
			// Three talisman slots, each starting as an empty string.
			EquipedTalismanIds = new List<string>()
				{ string.Empty, string.Empty, string.Empty };
		}
	}
}
