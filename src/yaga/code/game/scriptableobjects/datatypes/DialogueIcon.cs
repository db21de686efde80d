/*
 * Pairs a dialogue tag with the sprite shown for it; DialogueIconsLibrary matches icons by Tag.
 */
using UnityEngine;
using yaga.code.engine;
using static yaga.code.game.Strings;

namespace yaga.code.game.scriptableobjects.datatypes
{
	public class DialogueIcon : ScriptableObject
	{
		[YagaProperty("yaga.code.game.Strings+DialogueTags.Values")]
		public string Tag;

		public Sprite Icon;
	}
}
