/*
 * Resource-backed libraries for sprites, combat moves and damagers; combat moves take their asset
 * id from Settings.Name and damagers from DamagerName.
 */
using System;
using UnityEngine;
using yaga.code.game.combat.datatypes;

namespace yaga.code.game.scriptableobjects
{
	#region Resources Libraries

	[Serializable]
	public class SpritesLibrary : ResourceContentTypeLibrary<Sprite>
	{
	}

	[Serializable]
	public class CombatMovesLibrary : ResourceContentTypeLibrary<CombatMove>
	{
		protected override string GetAssetId(CombatMove item)
		{
			return item.Settings.Name;
		}
	}

	[Serializable]
	public class DamagersLibrary : ResourceContentTypeLibrary<DamagerID>
	{
		protected override string GetAssetId(DamagerID item)
		{
			return item.DamagerName;
		}
	}

	#endregion
}
