using System.Collections.Generic;
using System.Text.RegularExpressions;
using yaga.code.engine;
using yaga.code.game.ui;

namespace yaga.code.game.utils
{
	public static class YagaStrings
	{
		private static List<MarkupTag> tags = new List<MarkupTag>();
		/// <summary>
		/// Strips custom tags from text and records where each tagged span starts and ends in the
		/// stripped text, along with the engine tags mapped to it; the caller's list is cleared
		/// first.
		/// </summary>
		public static void RemoveYagaTags(List<MarkupTag> tags, ref string text)
		{
			tags.Clear();

			var markups = Strings.YagaTextMarkups.YagaToMarkup;
			var tagStartRegex = @"<\w+>";
			var tagEndRegex = @"</?\w+>";

			for (Match match = Regex.Match(text, tagStartRegex); match.Success; match = match.NextMatch())
			{
				// The closing tag is built from the opening one, so <b> looks for </b>.
				var closingTag = match.Value.Insert(1, "/");
				// Approximation: use the first closing tag that comes after this opening tag
				Match closingMatch = null;
				foreach (Match m in Regex.Matches(text, closingTag))
				{
					if (m.Index > match.Index)
					{
						closingMatch = m;
						break;
					}
				}
				if (closingMatch == null)
				{
					YagaDebug.Log("Could not find closing tag for " + match.Value);
					continue;
				}

				var tagKey = match.Value;
				var tagEndKey = closingMatch.Value;

				var startIndex = match.Index;
				var endIndex = closingMatch.Index;
				
				// Find out where in the text the non-native tags are, then remove offset from the tags we find
				var startTagCharactersBefore = 0;
				var endTagCharactersBefore = 0;
				// Each recorded index is moved back by the length of every tag before it, so it
				// points into the text once all tags are removed.
				foreach (Match m in Regex.Matches(text, tagEndRegex))
				{
					if (m.Index < startIndex)
					{
						startTagCharactersBefore += m.Value.Length;
					}
					if (m.Index < endIndex)
					{
						endTagCharactersBefore += m.Value.Length;
					}
				}

				startIndex -= startTagCharactersBefore;
				endIndex -= endTagCharactersBefore;
				
				// Any tag missing from the markup table throws here.
				tags.Add(new MarkupTag {StartIndex = startIndex, EndIndex = endIndex, StartTag = markups[tagKey], EndTag = markups[tagEndKey]});
			}

			text = Regex.Replace (text, tagEndRegex, string.Empty);
		}

		public static void ReplaceYagaTagsWithUnityTags(ref string text)
		{
			tags.Clear();
			RemoveYagaTags(tags, ref text);

			var result = text;
			var offset = 0;
			var starts = new List<KeyValuePair<int, int>>();
			var ends = new List<KeyValuePair<int, int>>();
			// The offset counts the tags already inserted before each index so that indices, which
			// refer to the stripped text, still land in the right place. At the same index a start tag
			// goes after the tags already there, and an end tag before the end tags already there, so
			// an inner tag closes before the outer one.
			foreach (var tag in tags)
			{
				offset = OffsetAt(starts, tag.StartIndex, true) + OffsetAt(ends, tag.StartIndex, true);
				result = result.Insert(tag.StartIndex + offset, tag.StartTag);
				starts.Add(new KeyValuePair<int, int>(tag.StartIndex, tag.StartTag.Length));

				offset = OffsetAt(starts, tag.EndIndex, true) + OffsetAt(ends, tag.EndIndex, false);
				result = result.Insert(tag.EndIndex + offset, tag.EndTag);
				ends.Add(new KeyValuePair<int, int>(tag.EndIndex, tag.EndTag.Length));
			}

			text = result;
		}

		private static int OffsetAt(List<KeyValuePair<int, int>> inserted, int index, bool atIndex)
		{
			var sum = 0;
			foreach (var entry in inserted)
			{
				if (entry.Key < index || (atIndex && entry.Key == index))
				{
					sum += entry.Value;
				}
			}
			return sum;
		}
	}
}
