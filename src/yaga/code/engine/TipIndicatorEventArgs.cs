/*
 * Event payload for a tip indicator: player, hint type, button id, prompt usage, and hint prefix
 * and text, plus a Fast flag.
 */
using yaga.code.game.behaviours;
using yaga.code.game.scriptableobjects.datatypes;

namespace yaga.code.engine
{
	public class TipIndicatorEventArgs : YagaEventArgs
	{
        public bool Fast;
		public PlayerController playerController;
		public UITipDisplayManager.HintType hintType;
		public string buttonId;
        public PromptUsage Usage;
        public string hintPrefix;
        public string hintText;
	}
}
