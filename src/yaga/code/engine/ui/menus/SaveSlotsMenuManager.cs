/*
 * Runs a menu that lists save slots as cards. From it the player can load a slot, delete or reset
 * it, or pick an empty slot and then choose a story for a new game. Opening the menu subscribes
 * the prompt handlers, clears any leftover dimmer state and builds the slot cards from the save
 * summaries. Closing the menu unsubscribes the handlers. Selecting a card records it through
 * SaveSlotSelected, which decides which prompts are shown. Triggering a card hides the cards with
 * a staggered tween, and its end callback either loads the slot or builds story cards. Deleting
 * runs asynchronously behind a dimmer, while saveOperationInProgress blocks cancel and further
 * actions.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using yaga;
using yaga.code.engine.ui.menus;
using yaga.code.engine.UI.menus;
using yaga.code.game;
using yaga.code.game.scriptableobjects;
using yaga.code.game.scriptable_objects.narrative;
using yaga.code.game.scriptableobjects.datatypes;
using yaga.code.game.ui;
using yaga.code.game.user_data.data;
using yaga.code.game.utils;
using YagaScreenManagement;

namespace yaga.code.engine.ui.menus
{
    public class SaveSlotsMenuManager : YagaShowHideScreenManager
    {
        /// <summary>
        /// True from StartSaveOperation until the fade-out tween started by StopSaveOperation
        /// completes, or until ForceStopSaveOperation runs. Cancel, trigger, select and confirm
        /// handlers return early while it is set.
        /// </summary>
        public bool saveOperationInProgress { get; private set; }
        
        public Canvas SaveSlotsCanvas;
        public UINavigationController NavController;
    
        public GameObject SaveSlotCard;
        public GameObject StoryCard;
        public GameObject CardRoot;
        public GameObject CanvasCenter;
        public CanvasGroup MakeAChoiceIndicator;
        public CanvasGroup ChooseStoryIndicator;
        
        public Image ScreenDimmer;
        public GameObject DeleteConfirmationScreen;
        public GameObject ResetConfirmationScreen;

        /// <summary>
        /// An extra empty "new game" card is added only while fewer summaries than this exist. For
        /// example, with 3 summaries the slots 0 to 2 get cards, plus an empty card for slot 3.
        /// </summary>
        public const int MAX_SAVE_SLOTS = 5;

        [Header("Interaction Prompts")]
        public RectTransform operationsRoot;
        public ControllerAwarePrompt ResetActionPrompt;
        public ControllerAwarePrompt DeleteActionPrompt;
        public ControllerAwarePrompt NewGameActionPrompt;
        public ControllerAwarePrompt SelectActionPrompt;
        public ControllerAwarePrompt BackActionPrompt;
        public ControllerAwarePrompt DeleteConfirmationActionPrompt;
        public ControllerAwarePrompt DeleteBackActionPrompt;
        public ControllerAwarePrompt ResetConfirmationActionPrompt;
        public ControllerAwarePrompt ResetBackActionPrompt;
        public GameObject NavigationPrompt;
        
        [Header("New Save Game Thumbnail")]
        public Sprite NewSaveThumbnail;
        
        [Header("Placeholder Thumbnails")]
        public Sprite PlaceholderStoryThumbnail;
        public Sprite PlaceholderAvatarThumbnail;

        /// <summary>
        /// Set by SaveSlotSelected. It stays null until a card is selected, which is why
        /// OnSelectSaveSlot and OnDeleteConfirmation check it before use.
        /// </summary>
        private UINavigationElementSaveSlotCard selectedCard;
        /// <summary>
        /// Read by SaveSlotsHidden after the hide tween ends, to decide between loading the slot
        /// and choosing a story.
        /// </summary>
        private SaveSlotCardData selectedSaveSlot;
        /// <summary>
        /// Stored by StorySelected and read by StorySelectionHidden once the story cards have
        /// scaled out.
        /// </summary>
        private StoryCardData selectedStory;

        
        /// <summary>
        /// Created lazily by ClearCardsData, which both Present methods call before adding any
        /// card. Its order matches the order cards were added to NavController.UIElements.
        /// </summary>
        private List<GameObject> Cards;
        /// <summary>
        /// True only while the dimmer fades out after a save operation. It lets StartSaveOperation
        /// take over that fade instead of waiting for it to end.
        /// </summary>
        private bool saveOperationStopping;
        /// <summary>
        /// The dimmer fade that is currently running, if any. Each completion handler sets it back
        /// to null, so later Kill calls only reach a live tween.
        /// </summary>
        private Tween screenDimmerTween;

        
        public float DropAnimationDuration = 2f;
        public float SpaceBetweenCards = 20;
        public float easeOvershoot = 0.1f;
        /// <summary>
        /// Forces the menu canvas into screen-space overlay mode, so it draws on top without
        /// needing a camera, whatever mode the prefab was set to.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();

            Canvas canvas = Menu.GetComponent<Canvas>();
            canvas.renderMode = RenderMode.ScreenSpaceOverlay;
        }

        /// <summary>
        /// The navigation prompt is shown only when a player controller exists and its current
        /// input is not the keyboard.
        /// </summary>
        protected override void OnUpdate() {
            base.OnUpdate();
            
            if (playerController) 
            {
                SupportedController activeController = YagaInput.GetCurrentYagaController(playerController);
        
                bool controlsDifferentFromKeyboard = activeController != SupportedController.Keyboard;
                NavigationPrompt.gameObject.SetActive(controlsDifferentFromKeyboard);
            } 
            else 
            {
                NavigationPrompt.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Runs after this frame's Update calls, so it uses the card's latest anchored position.
        /// Example: a card at y = -50 with height 300 puts the prompts at y = -50 - 300 + 100 =
        /// -250, with the same x as the card.
        /// </summary>
        void LateUpdate() {
            if (selectedCard != null) {
                RectTransform cardRect = selectedCard.GetComponent<RectTransform>();
                Vector2 position = operationsRoot.anchoredPosition;
                position.x = cardRect.anchoredPosition.x;
                position.y = cardRect.anchoredPosition.y - cardRect.rect.height + 100;

                operationsRoot.anchoredPosition = position;
            }
        }

        /// <summary>
        /// Handlers are subscribed first. ForceStopSaveOperation then clears any dimmer or flags
        /// left from an earlier opening, and only after that are the slot cards built.
        /// </summary>
        protected override void OnMenuAdded(YagaEventArgs eventArgs) {
            base.OnMenuAdded(eventArgs);

            ChangePostEffects(PostProcType.Regular);

            UpdatePrompts(new[] {
                DeleteActionPrompt.gameObject,
                SelectActionPrompt.gameObject,
                BackActionPrompt.gameObject,
                ResetActionPrompt.gameObject,
                NewGameActionPrompt.gameObject,

                DeleteConfirmationActionPrompt.gameObject,
                DeleteBackActionPrompt.gameObject,
                ResetConfirmationActionPrompt.gameObject,
                ResetBackActionPrompt.gameObject
            });

            ResetActionPrompt.OnUserAction += OnResetSaveSlot;
            DeleteActionPrompt.OnUserAction += OnDeleteSaveSlot;
            SelectActionPrompt.OnUserAction += OnSelectSaveSlot;
            // Both the New Game and Select prompts trigger the selected card. Only one of them is
            // active at a time, as set by SaveSlotSelected.
            NewGameActionPrompt.OnUserAction += OnSelectSaveSlot;

            DeleteConfirmationActionPrompt.OnUserAction += OnDeleteConfirmation;
            DeleteBackActionPrompt.OnUserAction += OnDeleteBack;

            ResetConfirmationActionPrompt.OnUserAction += OnResetConfirmation;
            ResetBackActionPrompt.OnUserAction += OnResetBack;
            
            ForceStopSaveOperation();
            
            PresentSaveSlotsOptions();
        }

        /// <summary>
        /// Removes each handler added in OnMenuAdded. Without this, reopening the menu would
        /// subscribe them again and each action would fire more than once.
        /// </summary>
        protected override void OnMenuClosing() {
            base.OnMenuClosing();
            
            RestorePostEffects();
            
            ResetActionPrompt.OnUserAction -= OnResetSaveSlot;
            DeleteActionPrompt.OnUserAction -= OnDeleteSaveSlot;
            SelectActionPrompt.OnUserAction -= OnSelectSaveSlot;
            NewGameActionPrompt.OnUserAction -= OnSelectSaveSlot;

            DeleteConfirmationActionPrompt.OnUserAction -= OnDeleteConfirmation;
            DeleteBackActionPrompt.OnUserAction -= OnDeleteBack;

            ResetConfirmationActionPrompt.OnUserAction -= OnResetConfirmation;
            ResetBackActionPrompt.OnUserAction -= OnResetBack;
        }
        
        /// <summary>
        /// Ignores cancel while a delete is running, so the menu cannot close before the delete
        /// callback rebuilds the cards.
        /// </summary>
        protected override void OnUserPressedCancel()
        {
            if(saveOperationInProgress) return;
            base.OnUserPressedCancel();
        }

        private void PresentSaveSlotsOptions() {
            GameObject cardToFocus = null;
            NavController.enabled = true;
            ClearCardsData();
            MakeAChoiceIndicator.DOFade(1, 0.3f);
            float excludedSpace = 4 * SpaceBetweenCards;

            // The summary's list position is used as the slot index. The card whose index equals
            // ActiveSaveSlotIndex is remembered so it can be focused.
            List<SaveSlotSummaryData> summaries = YagaGame.MetaData.GameSaves.GetSaveSlotsSummaries();
            for (int i = 0; i < summaries.Count; i++) {
                SaveSlotSummaryData summary = summaries[i];

                bool isActiveSlot = i == YagaGame.MetaData.GameSaves.ActiveSaveSlotIndex;
                GameObject card = CreateUISaveCard(i, summary, isActiveSlot);
                
                Cards.Add(card);
            
                if (isActiveSlot) {
                    cardToFocus = card;
                }
            }

            if (summaries.Count < MAX_SAVE_SLOTS) {
                int nextFreeSlotIndex = summaries.Count;
                GameObject emptySlotCard = CreateUISaveCard(nextFreeSlotIndex, null, false);
                Cards.Add(emptySlotCard);
            }

            ShowCards();

            // When no slot is active, no card is focused here and navigation starts wherever
            // NavController leaves it.
            if (cardToFocus != null) {
                UINavigationElementSaveSlotCard activeSaveSlotCard = cardToFocus.GetComponent<UINavigationElementSaveSlotCard>();
                activeSaveSlotCard.Selected();

                NavController.UpdateCurrentIndexWithElement(activeSaveSlotCard);
            }
        }
        
        /// <summary>
        /// Links each card back to this manager and registers it with NavController. A card that is
        /// not added to UIElements cannot be navigated to.
        /// </summary>
        private GameObject CreateUISaveCard(int slotIndex, SaveSlotSummaryData summary, bool isActiveSlot) {
            GameObject card = SaveSlotCard.Spawn(CardRoot.transform);
            UINavigationElementSaveSlotCard uiCard = card.GetComponent<UINavigationElementSaveSlotCard>();
            uiCard.SaveSlotsMenuManager = this;
            
            SaveSlotCardData slotData = CreateSlotData(slotIndex, summary, isActiveSlot);
            uiCard.Setup(slotData);
            
            NavController.UIElements.Add(uiCard);
            uiCard.NavController = NavController;

            return card;
        }

        /// <summary>
        /// The story thumbnail falls back in order: the chapter icon by id, then the "icon_none"
        /// sprite, then the placeholder. The avatar falls back from the personality sprite to its
        /// placeholder. An empty slot (null summary) gets both placeholders and no story, date or
        /// time texts.
        /// </summary>
        private SaveSlotCardData CreateSlotData(int slotIndex, SaveSlotSummaryData summary, bool isActiveSlot) {
            ContentLibrary contentLibrary = Globals.Instance.ContentLibrary;

            Sprite storyThumbnail = null;
            Sprite avatarThumbnail = null;

            if (summary != null) {
                storyThumbnail = contentLibrary.NarrativeIconSprites.GetById(summary.ChapterIconId);
                if (storyThumbnail == null) {
                    storyThumbnail = contentLibrary.NarrativeIconSprites.GetById("icon_none");
                }

                avatarThumbnail = contentLibrary.PersonalityLibrary.GetSprite(summary.PersonalityId);
            }

            if (storyThumbnail == null) {
                storyThumbnail = PlaceholderStoryThumbnail;
            }
            
            if (avatarThumbnail == null) {
                avatarThumbnail = PlaceholderAvatarThumbnail;
            }
            
            SaveSlotCardData slotData = new SaveSlotCardData()
            {
                Index = slotIndex,
                UsedSaveSlot = summary != null,
                StoryThumbnail = storyThumbnail,
                AvatarThumbnail = avatarThumbnail,
                SaveGameSlotText = LocalizedStrings.GetString("Ui.Save.SaveSlotIndex") + " " + (slotIndex + 1),
                IsActiveGame = isActiveSlot
            };

            if (summary != null) {
                slotData.StoryText = LocalizedStrings.GetString(summary.StoryId + ".name");
                
                // The last-played date uses the current culture's short date pattern.
                string format = System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortDatePattern;
                string lastPlayedDate = summary.GameTimeInfo.LastPlayedDate.ToString(format);
                slotData.LastPlayedText = string.Format(LocalizedStrings.GetString("Ui.Save.LastPlayed"), lastPlayedDate);

                System.TimeSpan playTime = summary.GameTimeInfo.TotalGameTime;
                // For the active slot, the stored total is replaced with the running game's play
                // time, and "now playing" overwrites the date text.
                if (isActiveSlot) {
                    playTime = YagaGame.CurrentGame.GetPlayTime;
                    slotData.LastPlayedText = LocalizedStrings.GetString("Ui.Save.NowPlaying");
                }
                
                // TotalHours is a fractional double: 90 minutes gives 1.5. How it is rounded
                // depends on the localized format string.
                slotData.TimePlayedText = string.Format(LocalizedStrings.GetString("Ui.Save.TotalTimePlayed"), playTime.TotalHours);
            }

            return slotData;
        }

        /// <summary>
        /// Replaces the slot cards with one card per available story and hides the Delete prompt.
        /// No card is given focus here.
        /// </summary>
        private void PresentTaleSelectionOptions() {
            NavController.enabled = true;
            DeleteActionPrompt.gameObject.SetActive(false);
            ClearCardsData();
            ChooseStoryIndicator.DOFade(1, 0.3f);
            StoryData[] availableStories = YagaGame.Stories.AvailableStories;

            for (int i = 0; i < availableStories.Length; i++) {
                GameObject card = StoryCard.Spawn(CardRoot.transform);
                UINavigationElementStorySelectionCard uiCard = card.GetComponent<UINavigationElementStorySelectionCard>();
                uiCard.SaveSlotsMenuManager = this;
                StoryCardData data = new StoryCardData() {
                    StoryIsAvailable = true,
                    StoryId = availableStories[i].Id,
                    StoryThumbnail = availableStories[i].StoryThumbnail,
                    StoryDescription = availableStories[i].GetDescription(),
                    StoryTitle = availableStories[i].GetDisplayName()
                };
            
                uiCard.Setup(data);

                NavController.UIElements.Add(uiCard);
                
                Cards.Add(card);
            }
            
            ShowCards();
        }

        /// <summary>
        /// Called after the hide animation ends: a used slot becomes active and loads, an empty
        /// slot offers the tales to pick the new game's story from.
        /// </summary>
        private void SaveSlotsHidden() {
            if (selectedSaveSlot.UsedSaveSlot) {
                // The slot is made active before the shared load path runs, and that path ends by
                // loading the active save.
                YagaGame.MetaData.GameSaves.SelectActiveGameSlot(selectedSaveSlot.Index);
            
                GoToLoadingRoutine();
            }
            else {
                PresentTaleSelectionOptions();
            }
        }

        private void StorySelectionHidden()
        {
            CreateNewGame(selectedStory.StoryId);
        }

        /// <summary>
        /// Initializes a save slot for the chosen story, then takes the same load path used for
        /// existing slots and resets.
        /// </summary>
        private void CreateNewGame(string storyId)
        {
            YagaGame.MetaData.GameSaves.InitSaveSlot(storyId);
            
            GoToLoadingRoutine();
        }

        /// <summary>
        /// Used for loading a slot, starting a new game and resetting. It closes this menu and
        /// removes the main menu both by event and from the screen stack, then starts loading the
        /// active save.
        /// </summary>
        private void GoToLoadingRoutine() {
            Globals.Instance.Events.PostPersistentEvent(YagaEvents.HideBossHealthBar, null);
            
            CloseMenu();
            Globals.Instance.Events.PostPersistentEvent(YagaEvents.RemoveMenu, new UIRequestedEventArgs { MenuName = "main_menu" });
            ScreenManagementGlobals.ScreenStack.Remove(ScreenIds.GetScreen("main_menu"));
            YagaGame.Director.LoadActiveSaveGame();
        }

        /// <summary>
        /// Empty slot: only New Game is shown. Used slot that is not the active one: Select and
        /// Delete are shown. Active slot: only Reset is shown, so the running game's slot can be
        /// reset but not deleted.
        /// </summary>
        public void SaveSlotSelected(UINavigationElementSaveSlotCard saveSlotCard) {
            selectedCard = saveSlotCard;
            selectedSaveSlot = selectedCard.SaveSlotData;

            if (!selectedSaveSlot.UsedSaveSlot) {
                NewGameActionPrompt.gameObject.SetActive(true);
                
                SelectActionPrompt.gameObject.SetActive(false);
                DeleteActionPrompt.gameObject.SetActive(false);
                ResetActionPrompt.gameObject.SetActive(false);
            }
            else {
                NewGameActionPrompt.gameObject.SetActive(false);
                
                bool isActiveGame = selectedSaveSlot.IsActiveGame;
                SelectActionPrompt.gameObject.SetActive(!isActiveGame);
                DeleteActionPrompt.gameObject.SetActive(!isActiveGame);
                ResetActionPrompt.gameObject.SetActive(isActiveGame);
            }
        }
        
        /// <summary>
        /// Triggering the active slot saves the current game if its save is not enabled, then
        /// simply closes the menu. Any other slot locks every card and hides them all, and
        /// SaveSlotsHidden continues once the hide tween ends.
        /// </summary>
        public void SaveSlotTriggered(SaveSlotCardData data) {
            if(saveOperationInProgress) return;
            
            if (data.IsActiveGame) {
                if (!YagaGame.MetaData.GameSaves.GetCurrentGameSaveEnabled()) {
                    YagaGame.MetaData.GameSaves.SaveCurrentGame(true);
                }
                
                CloseMenu();
                return;
            }

            // Each UIElement is cast to a save slot card here. This list holds only slot cards
            // while the slot list is shown.
            foreach (UINavigationElementSaveSlotCard card in NavController.UIElements) {
                card.ChoiceMade = true;
            }
            
            MakeAChoiceIndicator.DOFade(0, 0.3f);

            HideCards(SaveSlotsHidden, data.Index);
            
            Globals.Instance.Events.PostPersistentEvent(YagaEvents.ResetCoinsDisplay, null);
        }

        public void StorySelected(StoryCardData data) {
            if(saveOperationInProgress) return;
            
            selectedStory = data;
            
            // At this point UIElements holds the story cards added by PresentTaleSelectionOptions.
            foreach (UINavigationElementStorySelectionCard card in NavController.UIElements) {
                card.ChoiceMade = true;
            }
            
            ChooseStoryIndicator.DOFade(0, 0.3f);
            
            HideCards(StorySelectionHidden);
        }

        /// <summary>
        /// Each card grows from scale 0 to 1 over a random 0.5 to 0.7 seconds with a mild elastic
        /// ease, so the cards pop in slightly out of step.
        /// </summary>
        private void ShowCards() {
            foreach (GameObject t in Cards) {
                RectTransform transform = t.transform as RectTransform;
                transform.localScale = Vector2.zero;
                Tween tween = transform.DOScale(1, Random.Range(.5f, .7f)).SetEase(Ease.OutElastic);
                tween.easeOvershootOrAmplitude = 0.03f;
            }
        }

        /// <summary>
        /// DOKill stops any show tween still running on a card, so it cannot fight the shrink.
        /// Every shrink is inserted at time 0 with a delay of 0.1 seconds times its position, and
        /// the callback runs after the longest one. Example: with 3 cards, the delays are 0, 0.1
        /// and 0.2, so the callback fires after at most 0.9 seconds.
        /// </summary>
        private void HideCards(TweenCallback callback, int excludedIndex = -1) {
            Sequence sequence = DOTween.Sequence();
            for (int i = 0; i < Cards.Count; i++) {
                GameObject t = Cards[i];
                RectTransform transform = t.transform as RectTransform;
                transform.DOKill();
                
                Tween scaleTween = transform.DOScale(0, Random.Range(.5f, .7f)).SetEase(Ease.InOutSine);
                scaleTween.SetDelay(i*0.1f);
                
                sequence.Insert(0, scaleTween);
            }
            sequence.AppendCallback(callback);
        }

        /// <summary>
        /// Destroy takes effect at the end of the frame, but Cards and UIElements are emptied at
        /// once, so cards built right after this call start from empty lists.
        /// </summary>
        private void ClearCardsData()
        {
            foreach (Transform card in CardRoot.transform) {
                Destroy(card.gameObject);
            }

            if (Cards == null) {
                Cards = new List<GameObject>();
            } else {
                Cards.Clear();
            }
            
            NavController.UIElements.Clear();
        }

        /// <summary>
        /// Shows the reset confirmation. It also disables the main prompts, stops the user from
        /// closing the screen and turns off navigation until Confirm or Back is pressed.
        /// </summary>
        public void OnResetSaveSlot(ControllerAwarePrompt sender)
        {
            ResetConfirmationScreen.SetActive(true);
            TryEnablePrompts(false);
            ScreenCanBeClosedByUser = false;
            NavController.enabled = false;
        }

        public void OnDeleteSaveSlot(ControllerAwarePrompt sender){
            DeleteConfirmationScreen.SetActive(true);
            TryEnablePrompts(false);
            ScreenCanBeClosedByUser = false;
            NavController.enabled = false;
        }

        /// <summary>
        /// Does nothing if no card has been selected yet.
        /// </summary>
        public void OnSelectSaveSlot(ControllerAwarePrompt sender)
        {
            if(saveOperationInProgress) return;
            
            if(selectedCard)
                selectedCard.Trigger();
        }

        /// <summary>
        /// Restores the main UI before the selectedCard check, so leaving the confirmation behaves
        /// like Back even without a selection. The slot list is rebuilt only if the delete
        /// succeeds, while the dimmer is stopped either way.
        /// </summary>
        public void OnDeleteConfirmation(ControllerAwarePrompt sender) {
            if(saveOperationInProgress) return;
            
            DeleteConfirmationScreen.SetActive(false);
            TryEnablePrompts(true);
            ScreenCanBeClosedByUser = true;
            NavController.enabled = true;
            
            if (!selectedCard) return;
            
            StartSaveOperation();
            YagaGame.MetaData.GameSaves.DeleteSaveFromSlot(selectedCard.SaveSlotData.Index, (success) => {
                if (success) {
                    PresentSaveSlotsOptions();
                }
                
                StopSaveOperation();
            });
        }

        public void OnDeleteBack(ControllerAwarePrompt sender)
        {
            DeleteConfirmationScreen.SetActive(false);
            TryEnablePrompts(true);
            ScreenCanBeClosedByUser = true;
            NavController.enabled = true;
        }

        /// <summary>
        /// Reset uses no dimmed save operation. It resets the current game's save, then takes the
        /// shared load path.
        /// </summary>
        public void OnResetConfirmation(ControllerAwarePrompt sender)
        {
            if(saveOperationInProgress) return;
            
            ResetConfirmationScreen.SetActive(false);
            TryEnablePrompts(true);
            ScreenCanBeClosedByUser = true;
            NavController.enabled = true;
            
            YagaGame.MetaData.GameSaves.ResetCurrentGame();

            GoToLoadingRoutine();
        }

        public void OnResetBack(ControllerAwarePrompt sender)
        {
            ResetConfirmationScreen.SetActive(false);
            TryEnablePrompts(true);
            ScreenCanBeClosedByUser = true;
            NavController.enabled = true;
        }
        
        /// <summary>
        /// Three cases. When idle, the alpha is set to 0 and the dimmer fades in. During a
        /// fade-out, the flags are cleared and that fade is killed, so a fade-in starts from the
        /// current alpha instead of 0. When already running and not stopping, nothing happens.
        /// </summary>
        private void StartSaveOperation() {
            if (!saveOperationInProgress) {
                Color color = ScreenDimmer.color;
                color.a = 0;
                ScreenDimmer.color = color;
            }
            else if (saveOperationStopping) {
                saveOperationStopping = false;
                saveOperationInProgress = false;
                if (screenDimmerTween != null) {
                    screenDimmerTween.Kill();
                }
            }
            
            if (!saveOperationInProgress) {
                saveOperationInProgress = true;
                saveOperationStopping = false;
                ScreenDimmer.gameObject.SetActive(true);
                
                screenDimmerTween = DOTween.To(() => ScreenDimmer.color.a, (alpha) =>
                {
                    Color color = ScreenDimmer.color;
                    color.a = alpha;
                    ScreenDimmer.color = color;
                }, 0.5f, 0.25f);
                
                // Uses unscaled time, so the dimmer still animates while the time scale is 0.
                screenDimmerTween.SetUpdate(true);
                
                screenDimmerTween.OnComplete(() => {
                    screenDimmerTween = null;
                });
            }
        }
        
        /// <summary>
        /// The flags are cleared only when the fade to 0 completes, so input stays blocked for
        /// those 0.25 seconds. A second call during the fade-out does nothing.
        /// </summary>
        private void StopSaveOperation() {
            if (saveOperationInProgress && !saveOperationStopping) {
                saveOperationStopping = true;
                
                if (screenDimmerTween != null) {
                    screenDimmerTween.Kill();
                }
                
                screenDimmerTween = DOTween.To(() => ScreenDimmer.color.a, (alpha) =>
                {
                    Color color = ScreenDimmer.color;
                    color.a = alpha;
                    ScreenDimmer.color = color;
                }, 0f, 0.25f);
                
                screenDimmerTween.SetUpdate(true);
                
                screenDimmerTween.OnComplete(() => {
                    screenDimmerTween = null;
                    ScreenDimmer.gameObject.SetActive(false);
                    saveOperationInProgress = false;
                    saveOperationStopping = false;
                });
            }
        }
        
        /// <summary>
        /// Resets everything immediately with no tween. The running tween is killed before its
        /// reference is dropped, so its completion callback cannot later change the flags.
        /// </summary>
        private void ForceStopSaveOperation() {
            saveOperationInProgress = false;
            saveOperationStopping = false;
            
            if (screenDimmerTween != null) {
                screenDimmerTween.Kill();
                screenDimmerTween = null;
            }
            
            Color color = ScreenDimmer.color;
            color.a = 0;
            ScreenDimmer.color = color;
            ScreenDimmer.gameObject.SetActive(false);
        }
        
        /// <summary>
        /// Enables or disables the prompt components rather than their GameObjects, so which
        /// prompts SaveSlotSelected made active is not changed. The confirmation and back prompts
        /// are not touched.
        /// </summary>
        private void TryEnablePrompts(bool shouldEnable)
        {
            DeleteActionPrompt.enabled = shouldEnable;
            SelectActionPrompt.enabled = shouldEnable;
            BackActionPrompt.enabled = shouldEnable;
            ResetActionPrompt.enabled = shouldEnable;
            NewGameActionPrompt.enabled = shouldEnable;
        }
    }
}
