/*
 * Base payload for UI requests (player, menu name, first-menu flag), extended here by a character
 * screen type.
 */
using UnityEngine.Events;
using yaga.code.game;
using yaga.code.game.behaviours;

namespace yaga.code.engine
{
	public class UIRequestedEventArgs : YagaEventArgs
	{
		public PlayerController PlayerController;
		public string MenuName;
		public bool IsFirstMenu;
	}

	public class PresentCharacterScreenEventArgs : UIRequestedEventArgs
	{
		public CharacterScreenType ScreenType;
	}
}
