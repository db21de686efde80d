/*
 * Looks up a sprite by string ID with a linear scan of its list, returning the first match or
 * null.
 */
using System.Collections.Generic;
using UnityEngine;

namespace yaga.code.game.scriptable_objects.narrative
{
	public class CostIconData : ScriptableObject
	{
		public List<CostIcon> CostIcons;

		public Sprite GetIconForID(string ID)
		{
			foreach (CostIcon ico in CostIcons)
			{
				if (ico.ID == ID)
				{
					return ico.Icon;
				}
			}

			return null;
		}
	}
}
