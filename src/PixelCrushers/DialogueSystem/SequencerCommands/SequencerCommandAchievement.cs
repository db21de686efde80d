/*
 * Awards the achievement named by parameter 0 and ends the command in the same frame.
 */
using System;
using UnityEngine;
using yaga.code.game.utils;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandAchievement : SequencerCommand
    {
        public void Start()
        {
            string achievement = GetParameter(0);
            // A bare "boss" becomes "achievement.boss", while an id that already has the prefix is
            // kept as is.
            if (!achievement.StartsWith("achievement."))
            {
                achievement = $"achievement.{achievement}";
            }
            YagaGame.CurrentGame.Achievements.AwardAchievement(achievement);
            Stop();
        }
    }
}
