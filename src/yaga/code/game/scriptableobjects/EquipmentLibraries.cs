/*
 * Buff, charm and weapon libraries; the buff library ties each buff's Id to its game object name,
 * and the personal charm library filters by tag.
 */
using System;
using UnityEngine;
using yaga.code.game.buffs;
using yaga.code.game.scriptableobjects.crafting;

namespace yaga.code.game.scriptableobjects
{
	[Serializable]
	public class BuffsLibrary : ContentTypeLibrary<Buff>
	{
		/// <summary>
		/// Assigns Id only when it differs; for example, a buff object named "Burn" with Id
		/// "burn_old" ends with Id "Burn".
		/// </summary>
		protected override void OnRebuild(Buff item)
		{
			base.OnRebuild(item);
			
			if (item.Id != item.gameObject.name)
				item.Id = item.gameObject.name;
		}
	}

	
	[Serializable]
	public class PersonalCharmsLibrary : ContentTypeLibrary<PersonalCharmDefinition>
	{
		/// <summary>
		/// Builds a new list at call time, holding the non-null charms that have the tag.
		/// </summary>
		public System.Collections.Generic.IEnumerable<PersonalCharmDefinition> GetCharmsWithTag(string tag)
		{
			return Items.FindAll(x => x != null && x.Tags.HasTag(tag));
		}
	}

	[Serializable]
	public class WorldCharmsLibrary : ContentTypeLibrary<WorldCharmDefinition>
	{
		
	}

    [Serializable]
    public class WeaponsLibrary : ContentTypeLibrary<WeaponDefinition>
    {
		
    }
}
