/*
 * Serializable display data for one personality: its name, selected, deselected and round
 * pictograms, and story text.
 */
using System;

using UnityEngine;

using yaga.code.game.user_data.data;

namespace yaga.code.game.user_data
{
    [Serializable]
    public class IvanPersonality
    {
        public string PersonalityName;
        public Sprite PersonalityPictogramSelected;
        public Sprite PersonalityPictogramDeselected;
        public Sprite RoundPictogram;
        public string PersonalityStoryText;
    }
}
