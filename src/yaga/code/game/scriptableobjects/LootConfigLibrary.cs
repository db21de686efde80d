/*
 * Loot config library in which a config matches an id by its asset name; null entries never match.
 */
using System;

namespace yaga.code.game.scriptableobjects
{
	[Serializable]
	public class LootConfigLibrary : ContentTypeLibrary<LootDropConfig>
	{
		protected override bool HasId(LootDropConfig config, string id)
		{
			if (config == null) return false;
			return config.name == id;
		}
	}
}
