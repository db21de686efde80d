/*
 * Sets the anvil up for the minimap: if no MinimapIconMarker exists, one is added and given the
 * Anvil icon, while an existing marker is left unchanged.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.buffs;
using yaga.code.game.enums;
using yaga.code.game.scriptableobjects;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
    class AnvilBehaviour : YagaBehaviour
    {
		public ForgeType ForgeType = ForgeType.ForgeTypeSimple;
				
		public AnvilBehaviour()
		{
		}

		public override void GetReferences()
		{
			base.GetReferences();
			MinimapIconMarker marker = GetComponent<MinimapIconMarker>();
			if(marker == null)
			{
				marker = gameObject.AddComponent<MinimapIconMarker>();
				marker.MinimapIcon = MinimapIconType.Anvil;
			}
		}

    }
}
