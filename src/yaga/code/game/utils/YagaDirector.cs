using System;
using System.Collections;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.UI.menus;
using yaga.code.engine.systems;
using yaga.code.game.behaviours;
using yaga.code.game.enums;
using yaga.code.game.gameplay;
using yaga.code.game.ui.utils;
using YagaScreenManagement;

namespace yaga.code.game.utils
{
    /// <summary>
    /// Switches the game between its modes: level loading, menus, gameplay, dialogue, Sudice
    /// dialogue and cutscenes. Each mode sets the players' input map, the post-processing look and
    /// whether game time runs. What starts a level once it has loaded is the story's to decide.
    /// </summary>
    public class YagaDirector : MonoBehaviour
    {
        private const string UniqueName = "director";

        /// <summary>
        /// The conversation in which Sudice asks the question of a choice dialogue and offers its
        /// choices.
        /// </summary>
        private const string SudiceChoiceConversation = "Sudice/Choice";

        /// <summary>
        /// Raised when the story leaves a chapter for another level.
        /// </summary>
        public event Action OnChapterEnd;

        private bool isLoading;
        private YagaBusSystem.FrameEventCallback LevelLoaded_cb;

        private SudiceDialogueCallback sudiceCallback;
        private object sudiceCallbackTag;
        private SudiceDialogueResults sudiceResults;

        void Awake()
        {
            LevelLoaded_cb = LevelLoaded;
        }

        void Update()
        {
            if (Globals.Instance)
            {
                Globals.Instance.Events.ProcessPersistentEvents(SystemEvents.LevelGenerationCompleted, UniqueName, LevelLoaded_cb);
            }
        }

        /// <summary>
        /// A level is ready once it has been built, generated or static.
        /// </summary>
        private void LevelLoaded(YagaEventArgs eventArgs)
        {
            Globals.NewLevelLoaded = true;
        }

        public bool IsDuringLoading()
        {
            return isLoading;
        }

        /// <summary>
        /// The start of the game: the current game's level is loaded and the main menu is shown
        /// over it as the first menu.
        /// </summary>
        public void LoadGameStateAtGameStart()
        {
            YagaGame.Stories.LoadFromSaveSlot();
            StartCoroutine(LoadLevel(ShowFirstMenu));
        }

        public void ReturnToTitleScreen()
        {
            YagaGame.SaveCurrentGameData();
            Globals.Instance.ClearGameState();
            LoadGameStateAtGameStart();
        }

        /// <summary>
        /// Play on the first menu: with no active save slot the player picks one first, otherwise
        /// the loaded game starts.
        /// </summary>
        public void MenuStartGame()
        {
            if (YagaGame.MetaData.GameSaves.ActiveSaveSlotIndex < 0)
            {
                YagaEventsHelper.PostAddMenuEvent(GetPlayerController(), "save_slots");
                return;
            }

            YagaGame.Stories.PrepareGameplayStart();
        }

        /// <summary>
        /// Loads the active slot's game: its level, then its start.
        /// </summary>
        public void LoadActiveSaveGame()
        {
            YagaGame.Stories.LoadFromSaveSlot();
            StartCoroutine(LoadLevel(YagaGame.Stories.PrepareGameplayStart));
        }

        public void MenuResetData()
        {
            YagaGame.MetaData.GameSaves.ResetCurrentGame();
            LoadActiveSaveGame();
        }

        /// <summary>
        /// Loads the level that the map transition holds, then starts it.
        /// </summary>
        public void LoadNextLevel()
        {
            if (OnChapterEnd != null)
            {
                OnChapterEnd();
            }

            StartCoroutine(LoadLevel(YagaGame.Stories.PrepareGameplayStart));
        }

        /// <summary>
        /// The chapter is ended where the player stands and the story offers the chapters that
        /// follow it.
        /// </summary>
        public void RestartChapter()
        {
            YagaGame.Stories.DoChapterEnd(true, ChapterEndOptions.ShowChapterSelection);
        }

        /// <summary>
        /// The screen stack loads the scene and waits until the level is ready.
        /// </summary>
        private IEnumerator LoadLevel(Action onLoaded)
        {
            isLoading = true;
            string sceneName = YagaGame.CurrentGame.MapTransition.CurrentScene;
            ScreenManagementGlobals.ScreenStack.AddSceneWithLoadingScreen(ScreenIds.GetScreen(sceneName));
            while (!Globals.NewLevelLoaded)
            {
                yield return null;
            }

            isLoading = false;
            onLoaded();
        }

        private void ShowFirstMenu()
        {
            YagaEventsHelper.PostAddMenuEvent(GetPlayerController(), "main_menu", null, true);
        }

        /// <summary>
        /// Posts the request for the gameplay start, then goes to gameplay.
        /// </summary>
        public void StartGameplay(bool playEffects)
        {
            Globals.Instance.Events.PostPersistentEvent(YagaEvents.GameplayStart);
            DoGameplay(playEffects);
        }

        /// <summary>
        /// Game time runs and the players get their gameplay input; playEffects brings back the
        /// regular look.
        /// </summary>
        public void DoGameplay(bool playEffects)
        {
            if (playEffects)
            {
                Globals.Instance.PostProcEffects.TransitionTo(PostProcType.Regular);
            }

            YagaTime.SetMasterGameTimeScale(1f);
            SetGameplayInput();
        }

        /// <summary>
        /// Menus stop game time, take the players' input and hide the player's HUD.
        /// </summary>
        public void EnterMenuMode(PostProcType postProcType)
        {
            Globals.Instance.PostProcEffects.TransitionTo(postProcType);
            YagaTime.SetMasterGameTimeScale(0f);
            PushPlayersMap("UI Map");
            Globals.Instance.Events.PostPersistentEvent(YagaEvents.HideIvanUI);
        }

        public void DoMenuFromGameplay(PlayerController playerController, string menuName)
        {
            YagaEventsHelper.PostAddMenuEvent(playerController, menuName);
        }

        /// <summary>
        /// The players get their gameplay input back and the HUD shows.
        /// </summary>
        public void SetGameplayInput()
        {
            foreach (PlayerController playerController in GetPlayerControllers())
            {
                playerController.enabled = true;
                playerController.PushRewiredMap("Ivan Map");
                Globals.Instance.Events.PostPersistentEvent(YagaEvents.ShowIvanUI, new UIRequestedEventArgs { PlayerController = playerController });
            }
        }

        /// <summary>
        /// A conversation takes the players' input and hides the HUD.
        /// </summary>
        public void SetDialogueInput()
        {
            PushPlayersMap("Dialogue Map");
            Globals.Instance.Events.PostPersistentEvent(YagaEvents.HideIvanUI);
        }

        /// <summary>
        /// A conversation met in the level.
        /// </summary>
        public void DoGameplayDialogue(StartConversastionEventArgs args)
        {
            ((YagaDialogueUIDSU)DialogueManager.instance.dialogueUI).PrepareForConversation(args.PlayerController, args.Settings);
            SetDialogueInput();
            DialogueManager.StartConversation(args.ConversationId, args.actorTransform, args.conversantTransform, args.ConversationEntryId);
        }

        /// <summary>
        /// Plays the Sudice conversation with the player; a choice dialogue hands its choices to
        /// Sudice and plays the choice conversation. When it ends the callback gets the player's
        /// pick, if any, and the tag.
        /// </summary>
        public void DoSudiceDialogue(SudiceDialogueData data, SudiceDialogueCallback callback = null, object callbackTag = null)
        {
            sudiceCallback = callback;
            sudiceCallbackTag = callbackTag;
            sudiceResults = new SudiceDialogueResults();

            SudiceConversation sudice = FindObjectOfType<SudiceConversation>();
            sudice.OnPlayerSelected -= SudicePlayerSelected;
            sudice.OnPlayerSelected += SudicePlayerSelected;
            string conversationId = data.ConversationId;
            if (data.DialogueType == SudiceDialogType.Choice)
            {
                sudice.SetChoiceSet(data.SudiceChoiceSet);
                conversationId = SudiceChoiceConversation;
            }

            PlayerController playerController = GetPlayerController();
            ((YagaDialogueUIDSU)DialogueManager.instance.dialogueUI).PrepareForConversation(playerController, ConversationUISettings.GetSudiceSettings(false, data.canCancel));
            SetDialogueInput();
            DialogueManager.instance.conversationEnded += SudiceConversationEnded;
            DialogueManager.StartConversation(conversationId, playerController.transform, sudice.transform);
        }

        private void SudicePlayerSelected(SudiceDialogueResults results, object tag)
        {
            sudiceResults = results;
        }

        private void SudiceConversationEnded(Transform actor)
        {
            DialogueManager.instance.conversationEnded -= SudiceConversationEnded;
            if (sudiceCallback != null)
            {
                sudiceCallback(sudiceResults, sudiceCallbackTag);
            }
        }

        /// <summary>
        /// The charm cards offer the choices of the dialogue data.
        /// </summary>
        public void DoCharmSelection(SudiceDialogueData data, SudiceDialogueCallback callback)
        {
            FindObjectOfType<CharmSelectionManager>().PresentCharmOptions(data, GetPlayerController(), callback);
        }

        /// <summary>
        /// Plays the cutscene's video until it ends or is skipped, fades to black, runs the
        /// cutscene's fade-out routine, enters the state that follows it, fades back, then calls
        /// its end callback.
        /// </summary>
        public void DoDialogueCutscene(string cutsceneId, SudiceEndCutsceneOptions options)
        {
            StartCoroutine(PlayDialogueCutscene(cutsceneId, options));
        }

        private IEnumerator PlayDialogueCutscene(string cutsceneId, SudiceEndCutsceneOptions options)
        {
            PushPlayersMap("Cutscene Map");
            YagaVideoPlayer videoPlayer = FindObjectOfType<YagaVideoPlayer>(true);
            PlayerController playerController = GetPlayerController();
            if (playerController != null)
            {
                videoPlayer.SetPlayerController(playerController);
            }
            yield return StartCoroutine(videoPlayer.PlayVideo(Globals.Content.Cutscenes.GetCutsceneData(cutsceneId), Globals.Instance.UICamera));
            while (videoPlayer.videoIsPlaying)
            {
                yield return null;
            }

            YagaCameraTransition cameraTransition = Globals.Instance.CameraTransitions;
            yield return StartCoroutine(cameraTransition.ToBlack());
            videoPlayer.StopVideo();
            if (options.routineDuringFadeout != null)
            {
                yield return StartCoroutine(options.routineDuringFadeout);
            }

            if (options.nextState == GameDirectorState.Gameplay)
            {
                DoGameplay(true);
            }
            else if (options.nextState == GameDirectorState.Dialogue)
            {
                SetDialogueInput();
            }

            yield return StartCoroutine(cameraTransition.FromBlack());
            if (options.callbackOnEnd != null)
            {
                options.callbackOnEnd();
            }
        }

        private void PushPlayersMap(string mapName)
        {
            foreach (PlayerController playerController in GetPlayerControllers())
            {
                playerController.PushRewiredMap(mapName);
            }
        }

        private PlayerController[] GetPlayerControllers()
        {
            GameState gameState = Globals.Instance.CurentGameState;
            if (gameState == null)
            {
                return new PlayerController[0];
            }

            return gameState.Players.ConvertAll(player => player.GetComponent<PlayerController>()).ToArray();
        }

        /// <summary>
        /// The first player's controller, or null while no player is in the level.
        /// </summary>
        private PlayerController GetPlayerController()
        {
            PlayerController[] playerControllers = GetPlayerControllers();
            return playerControllers.Length > 0 ? playerControllers[0] : null;
        }
    }
}
