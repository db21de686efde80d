/*
 * Subtitle track for a cutscene: timed lines plus localization keys, with each line's text looked
 * up through a primary key and then a fallback key.
 */
using System.Collections.Generic;
using UnityEngine;

namespace yaga.code.game.scriptableobjects
{
	[CreateAssetMenu(menuName = "Yaga/Cutscenes/SubtitleData")]
	public class SubtitleData : ScriptableObject
	{
		/// <summary>
		/// Format example: key "intro" with index 7 gives "subtitles.intro.007", because the index
		/// is zero-padded to three digits.
		/// </summary>
		public const string LOCALIZED_RESOURCE_NAME = "subtitles.{0}.{1:D3}";

		public string LocalizationKey;
		public string LocalizationFallbackKey;

		public List<SubtitleLine> SubtitleLines;
		
		/// <summary>
		/// A new asset starts with one empty placeholder line that runs from 0 to 1 second.
		/// </summary>
		public SubtitleData()
		{
			this.SetDefault();
		}

		private void SetDefault()
		{
			LocalizationKey = string.Empty;
			LocalizationFallbackKey = string.Empty;
			SubtitleLines = new List<SubtitleLine> {
				new SubtitleLine
				{
					Index = 0,
					StartTimeSeconds = 0.0,
					FinishTimeSeconds = 1.0,
					SubtitleText = string.Empty,
					Displayed = false
				}
			};
		}

		/// <summary>
		/// Tries the primary key and then the fallback key; when neither resolves, it sets text to
		/// an empty string and returns false.
		/// </summary>
		public bool TryGetLocalisedText(int currentIndex, out string text)
		{
			var resourceKey = string.Format(LOCALIZED_RESOURCE_NAME, LocalizationKey, currentIndex);
			string outText = null;
			if (LocalizedStrings.TryGetString(resourceKey, out outText))
			{
				text = outText;
				return true;
			}

			resourceKey = string.Format(LOCALIZED_RESOURCE_NAME, LocalizationFallbackKey, currentIndex);

			if (LocalizedStrings.TryGetString(resourceKey, out outText))
			{
				text = outText;
				return true;
			}

			text = string.Empty;
			return false;
		}

		[ContextMenu("ImportFromLocStrings")]
		void ImportFromLocStrings()
		{
			for (int i = 0; i < SubtitleLines.Count; i++)
			{
				if (TryGetLocalisedText(i, out string text))
				{
					SubtitleLines[i].SubtitleText = text;
					SubtitleLines[i].StartTimeSeconds = 1.0f + i * 2.4f;
					SubtitleLines[i].FinishTimeSeconds = SubtitleLines[i].StartTimeSeconds + 2.2f;
					SubtitleLines[i].Index = i;
				}
			}
		}
	}

	[System.Serializable]
	public class SubtitleLine
	{
		public int Index;
		public double StartTimeSeconds;
		public double FinishTimeSeconds;

		[Multiline]
		public string SubtitleText;

		public bool Displayed;
	}
}
