/*
 * Event payload carrying one WorldCharmDefinition, in the field worldCharm.
 */
using yaga.code.game.scriptableobjects;

namespace yaga.code.engine
{
	public class WorldCharmArgs : YagaEventArgs
	{
		public WorldCharmDefinition worldCharm;
	}
}
