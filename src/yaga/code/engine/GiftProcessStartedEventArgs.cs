/*
 * Event payload starting a gift process: player, recipient id and screen type. By default it
 * closes on gift and lists all gift items.
 */
using yaga.code.game;
using yaga.code.game.gameplay;
using yaga.code.game.UI;

namespace yaga.code.engine
{
	public class GiftProcessStartedEventArgs : YagaEventArgs
	{
		public PlayerReference Player;
		public int RecipientId;
		public bool CloseOnGift = true;
		public InventoryMode InventoryMode = InventoryMode.InventoryModeAllGiftItems;
		public TradeScreenType ScreenType;
	}
}
