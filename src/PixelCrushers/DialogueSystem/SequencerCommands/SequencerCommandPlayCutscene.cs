/*
 * Plays a dialogue cutscene through the director and keeps the sequence waiting until the director
 * calls back at the cutscene's end. The second parameter picks what follows. The default and
 * "dialogue" return to Dialogue with the game overlay, "sudice" uses the story overlay, "gameplay"
 * returns to Gameplay, and any other text keeps the default. "go_to_endgame" also runs
 * PrepareEndgameTransition during the fade-out and replaces the callback with
 * EndGameCutsceneFinished.
 */
using System.Collections;
using PixelCrushers.DialogueSystem;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.enums;
using yaga.code.game.gameplay;
using yaga.code.game.utils;
using yaga.code.game.user_data.data;
using yaga.code.engine.ui.menus;
using yaga.code.engine.UI.menus;

namespace PixelCrushers.DialogueSystem.SequencerCommands {

   public class SequencerCommandPlayCutscene : SequencerCommandYagaBase {

      public SequencerCommandPlayCutscene() {
      }

      protected override void OnStart() {
         SetContinueBehaviour(true, true, true);
         
         string id = GetParameter(0);
         string transition = GetParameter(1);

         SudiceEndCutsceneOptions options = new SudiceEndCutsceneOptions {
            callbackOnEnd = YagaDirector_CutsceneFinished,
            nextState = GameDirectorState.Dialogue,
            nextOverlayState = SudiceOverlayState.SudiceOverlayStateGame
         };
         if (transition == "dialogue") {
            options.nextState = GameDirectorState.Dialogue;
            options.nextOverlayState = SudiceOverlayState.SudiceOverlayStateGame;
         }
         if (transition == "sudice") {
            options.nextState = GameDirectorState.Dialogue;
            options.nextOverlayState = SudiceOverlayState.SudiceOverlayStateStory;
         }
         if (transition == "gameplay") {
            options.nextState = GameDirectorState.Gameplay;
            options.nextOverlayState = SudiceOverlayState.SudiceOverlayStateGame;
         }
         if (transition == "go_to_endgame") {
            // Calling an iterator method only builds the enumerator; its body, and so the player
            // move, runs when the director steps it. The overlay stays at the default game
            // overlay.
            options.routineDuringFadeout = PrepareEndgameTransition();
            options.callbackOnEnd = EndGameCutsceneFinished;
            options.nextState = GameDirectorState.Dialogue;
         }
         YagaGame.Director.DoDialogueCutscene(id, options);
      }

      private void YagaDirector_CutsceneFinished() {
         EndCommand();
      }

      private IEnumerator PrepareEndgameTransition() {
         // The player placement happens one step after the routine is first advanced.
         yield return null;
         Entity playerEntity = Globals.Instance.CurentGameState.GetPlayer(0).Entity;
         LevelRuntime.PlaceEntityAtSpawnPoint(playerEntity, "EndgameTapestry");
      }

      private void EndGameCutsceneFinished() {
         EndCommand();

         DialogueManager.StopConversation();
         // The end dialogue is the last of the tale; the end screen follows it.
         PlayerController player = Globals.Instance.CurentGameState.GetPlayer(0).GetComponent<PlayerController>();
         // The player is looked up before this dialogue starts and is captured by the callback,
         // which posts the end_game menu once the dialogue returns.
         YagaGame.Director.DoSudiceDialogue(SudiceDialogueData.FromConversation("Quest/Wedding/EndGame/SudiceEnd"), (results, tag) => YagaEventsHelper.PostAddMenuEvent(player, "end_game"));
         // The chapter is updated before the save, so the saved data includes it.
         YagaGame.CurrentGame.Narrative.UpdateActiveChapter("ivan_main_quest", "endgame", ProgressState.InProgress, "icon_main_quest_hammers");
         YagaGame.SaveCurrentGameData();
      }
   }

}
