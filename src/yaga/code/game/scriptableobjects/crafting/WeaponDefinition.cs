/*
 * Weapon asset whose unlock flag, localization keys and blueprint sprite id all derive from the
 * asset name.
 */
using System.Collections.Generic;
using UnityEngine;
using yaga.code.game.utils;
using static yaga.code.game.Strings;

namespace yaga.code.game.scriptableobjects.crafting
{
	[CreateAssetMenu(menuName = "Yaga/Crafting/Weapon")]
	public class WeaponDefinition : ScriptableObject
	{
		public WeaponType WeaponType;

        [YagaProperty("yaga.code.game.Strings+CombatMoveNames.Values")]
        public string CombatMoveName;

        public int NumberOfSlots = 3;

		[Header("Properties")]
		public List<GameObject> WeaponDefinitionProperties;

		/// <summary>
		/// For example, the asset "axe" gives the flag "axe_unlocked".
		/// </summary>
		public string GetUnlockFlag()
		{
			return name + "_unlocked";
		}

		public string GetDisplayName()
		{
			return LocalizedStrings.GetString(name+".name");
		}

		public string GetDescription()
		{
			return LocalizedStrings.GetString(name+".desc");
		}

		public string GetFlavourText()
		{
			return LocalizedStrings.GetString(name+".backstory");
		}

		/// <summary>
		/// Looks up the ore-specific backstory, for example "axe_iron.backstory"; a result equal to
		/// that key is treated as missing, and the base backstory is returned instead.
		/// </summary>
		public string GetExtendedFlavourText(string ore)
		{
			string id = name+"_"+ore+".backstory";
			string description = LocalizedStrings.GetString(name+"_"+ore+".backstory");
			if (description == id)
			{
				description = GetFlavourText();
			}
			return description;
		}

		public string GetNameWithOre(string ore)
		{
			return LocalizedStrings.GetString(name+"_"+ore+".name");
		}

		public string GetNameId()
		{
			return name;
		}

		/// <summary>
		/// For example, the asset "axe" gives "ui_axe_ore_none".
		/// </summary>
		public string GetBlueprintSpriteId()
		{
			return $"ui_{name}_ore_none";
		}
	}
}
