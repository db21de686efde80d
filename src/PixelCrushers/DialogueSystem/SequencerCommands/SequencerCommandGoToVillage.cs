/*
 * Stops the running conversation, tells the story system to end the chapter by going to the
 * village, and ends the command.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.user_data.states;
using yaga.code.game.utils;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandGoToVillage : SequencerCommand
    {
        public void Start()
        {
            DialogueManager.StopConversation();
            YagaGame.Stories.HandleChapterEnd(ChapterEndOptions.GoToVillage);
            Stop();
        }
    }
}
