/*
 * Callback for a player's reply, taking the chosen index and whether that choice was interactable.
 */
using yaga.code.utils;

namespace yaga.code.game.behaviours.dialogue
{
	public delegate void PlayerResponse(int index, bool choiceInteractable);
}
