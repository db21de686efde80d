/*
 * UI request payload that adds a forge type, defaulting to ForgeTypeSimple.
 */
using yaga.code.game;

namespace yaga.code.engine
{
	public class CraftingUIRequestedArgs : UIRequestedEventArgs
	{
		public ForgeType ForgeType = ForgeType.ForgeTypeSimple;
	}
}
