/*
 * Dialogue icon library in which an icon matches an id when its Tag equals the id exactly, with
 * case counted; null entries never match.
 */
using System;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.scriptableobjects.datatypes;
using yaga.code.game.items;

namespace yaga.code.game.scriptableobjects
{
	[Serializable]
	public class DialogueIconsLibrary : ContentTypeLibrary<DialogueIcon>
	{
		protected override bool HasId(DialogueIcon dialogueIcon, string id)
		{
			if (dialogueIcon == null) return false;

			return dialogueIcon.Tag == id;
		}
	}
}
