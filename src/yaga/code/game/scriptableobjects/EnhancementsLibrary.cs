/*
 * Library of enhancement definitions using the base library's default behavior.
 */
using System;
using yaga.code.game.scriptableobjects.crafting;

namespace yaga.code.game.scriptableobjects
{
	[Serializable]
	public class EnhancementsLibrary : ContentTypeLibrary<EnhancementDefinition>
	{
		
	}
}
