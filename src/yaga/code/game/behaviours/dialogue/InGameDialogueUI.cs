/*
 * A StandardDialogueUI subclass that adds no members of its own.
 */
using PixelCrushers.DialogueSystem;

namespace yaga.code.game.behaviours.dialogue
{
	public class InGameDialogueUI : StandardDialogueUI
	{
		public InGameDialogueUI() : base()
		{
		}
	}
}
