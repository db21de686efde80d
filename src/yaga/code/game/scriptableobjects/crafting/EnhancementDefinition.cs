/*
 * Enhancement asset that bundles a bad-luck save chance, buffs, damage and on-hit effects, weapon
 * restrictions and visuals, with a localized name and description.
 */
using System.Collections.Generic;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.buffs;
using yaga.code.game.combat.datatypes;
using yaga.code.game.items;
using yaga.code.game.utils;

namespace yaga.code.game.scriptableobjects.crafting
{
	[CreateAssetMenu(menuName = "Yaga/Crafting/Enhancement")]
	public class EnhancementDefinition : ScriptableObject
    {
		[Header("Bad Luck")]
		[Range(0, 1)]
		public float ChanceToSaveWeaponOnBadLuck;
		[Header("Effects")]
		public List<Buff> OnEquipBuffs;

		public AttackValuesMod DamageMods;

		public List<DamagerEffect> DamagerEffects;

		public OnHitEffects OnHitEffects;

		public List<HammerExtension> HammerExtensions;

		[Header("Restrictions")]
		public bool HasRestriction;

		public List<WeaponDefinition> SupportedWeapons;
 
		[Header("Visuals")]
		public GameObject WeaponHeadVisuals;

		public GameObject WeaponTrailVisuals;

		public GameObject WeaponTrailUIVisuals;

		public GameObject WeaponPowershotTrailVisuals;

		/// <summary>
		/// Keys are the asset name plus a suffix, for example "fire.name".
		/// </summary>
		public string DisplayName => GetLocalizedProperty(".name");
		public string DisplayDesc => GetLocalizedProperty(".desc");

		/// <summary>
		/// When Globals.Instance is null, returns the raw asset name and does no localization
		/// lookup.
		/// </summary>
		private string GetLocalizedProperty(string prop)
		{
			if (Globals.Instance == null)
				return name;
			return LocalizedStrings.GetString(name + prop);
		}
	}
}
