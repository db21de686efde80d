/*
 * Ends the running conversation, then has the story system run the chapter end with auto-advance,
 * and finishes the command immediately.
 */
using PixelCrushers.DialogueSystem.Wrappers;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;

namespace PixelCrushers.DialogueSystem.SequencerCommands {

   public class SequencerCommandSudiceChapterEnd : SequencerCommand {

      public SequencerCommandSudiceChapterEnd() {
      }

      public void Start() {
         DialogueManager.StopConversation();
         YagaGame.Stories.DoChapterEnd(true, ChapterEndOptions.AutoAdvance);

         Stop();
      }
     
   }

}
