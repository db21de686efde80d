/*
 * A markup tag's opening and closing text with its start and end indices.
 */
namespace yaga.code.game.ui
{
	public struct MarkupTag
	{
		public string StartTag;
		public string EndTag;
		public int StartIndex;
		public int EndIndex;		
	}
}
