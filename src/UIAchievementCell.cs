/*
 * Fills one achievement cell with a localized name and description, which are looked up as
 * "<key>.name" and "<key>.desc". It also sets the thumbnail and toggles the optional checkmark and
 * frame objects to match the finished state. A hidden achievement that is not finished has its
 * description and thumbnail replaced by generic ones.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using yaga.code.game.utils;
using yaga.code.game;

public class UIAchievementCell : MonoBehaviour
{
		[Header("References")]
        public GameObject FinishedCheckmark;
        public GameObject FinishedFrame;
        public RawImage Thumbnail;
        public TextMeshProUGUI Name;
        public TextMeshProUGUI Description;

		[Header("Assets")]
        public Texture HiddenThumbnail;

        bool isFinished;
		public void SetAchievementData(string achievementKey, bool isHidden, bool isFinished, Texture2D image)
		{
			this.isFinished = isFinished;
			Name.text = LocalizedStrings.GetString($"{achievementKey}.name");
			Description.text = LocalizedStrings.GetString($"{achievementKey}.desc");
			if (FinishedCheckmark)
			{
				FinishedCheckmark.SetActive(isFinished);	
			}
			if (FinishedFrame)
			{
				FinishedFrame.SetActive(isFinished);
			}
            Thumbnail.texture = image;
			// This must run after the normal assignments above, because it overwrites both of
			// them.
			if (isHidden && !isFinished)
			{
				Description.text = LocalizedStrings.GetString($"achievement.hidden.desc");
				Thumbnail.texture = HiddenThumbnail;
			}
		}
}
