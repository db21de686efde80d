/*
 * Sets continue behaviour, then starts the quest fade-to-black camera transition if Globals
 * exists. OnStart itself never ends the command.
 */
using UnityEngine;
using yaga.code.game.animations;

using yaga.code.game.utils;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandFadeToBlack : SequencerCommandYagaBase
    {
        protected override void OnStart()
        {
            SetContinueBehaviour(true, true, false);

            if (Globals.Instance)
            {
                Globals.Instance.CameraTransitions.QuestFadeToBlack();
            }
        }
    }
}
