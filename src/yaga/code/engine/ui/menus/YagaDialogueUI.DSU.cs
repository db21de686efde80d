/*
 * Drives the Dialogue System's standard dialogue UI with the game's own choice widgets, continue
 * and back prompts, and voice-over and localization tweaks. PrepareForConversation must run before
 * Open, because it stores the player controller and settings and picks the regular or sudice
 * choice widget that every later call uses. ShowResponses fills that widget and records in
 * responsesArray one entry per displayed choice, and OnPlayerResponseHandler maps the picked index
 * back through it to the engine response. Each Update refreshes the back prompt while open and
 * polls the gift-process events. Static helpers reach the active instance through DialogueManager
 * to block or reset the prompts from outside.
 */
using System.Collections.Generic;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using Yaga = yaga.code.game.utils.YagaGame;
using DG.Tweening;
using System;
using yaga.code.game.behaviours;
using yaga.code.engine.YagaContainers;
using yaga.code.engine.systems;
using yaga.code.game.prefabs;
using yaga.code.game.scriptableobjects;
using yaga.code.game.scriptableobjects.entities;
using yaga.code.game.data;
using yaga.code.game.data.wfile;
using yaga.code.engine.fsm;
using yaga.code.game.scriptableobjects.datatypes;
using yaga.code.game.ui;
using yaga.code.game;
using yaga.code.game.utils;
using yaga.code.engine.logic;
using yaga.code.engine.metaworld;
using yaga.code.engine.systems.pathfinding;
using yaga.code.engine.systems.scripting;
using yaga.code.engine.hardware;
using yaga.code.engine.audio;
using yaga.code.game.behaviours.events;
using yaga.code.game.behaviours.dialogue;
using yaga.code.game.behaviours.fx;

namespace yaga.code.engine.UI.menus
{

    public class YagaDialogueUIDSU : StandardDialogueUI
    {
        /// <summary>
        /// Key under which this UI polls the persistent gift-process events in Update.
        /// </summary>
        const string UniqueName = "YagaDialogueUIDSU";
        /// <summary>
        /// Pairs an engine response with its personality tag; the tag stays null when the
        /// destination entry has none, and then selecting it changes no reputation.
        /// </summary>
        struct ResponseData 
        {
            public Response Reponse;
            public string PersonalityId;

            public ResponseData(Response resp, string personality_id)
            {
                Reponse = resp;
                PersonalityId = personality_id;
            }
        }

        [Header("Yaga Ui Fields")]
        public DialogueChoices dialogueChoicesUi;
        public DialogueChoices sudiceChoicesUi;
        public ControllerAwarePrompt ContinuePrompt;
        public ControllerAwarePrompt BackPrompt;
        public I2.Loc.Localize BackPromptText;

        private ConversationUISettings uiSettings;
        private DialogueChoices currentDialogueChoices;
        private CanvasGroup backPromptCG;
        private PlayerController playerController;
        /// <summary>
        /// Parallel to the choices shown: entry n is the response behind displayed choice n, not
        /// behind responses[n], because hidden responses are skipped.
        /// </summary>
        private List<ResponseData> responsesArray;
        // setting to true indicates that the continue button was disabled by the task system and thus meeds to block conversastion skipping
        private bool continueButtonDisabled;


        // Member for displaying subtitle ID
        public GameObject subtitleIdContainer;
        public TMPro.TextMeshProUGUI subtitleIdText;

        /// <summary>
        /// Stored once in Awake so that Update passes the same delegate instances every frame.
        /// </summary>
        private YagaBusSystem.FrameEventCallback OnGiftProcessStarted_cb;
        private YagaBusSystem.FrameEventCallback OnGiftProcessCanceled_cb;

        /// <summary>
        /// Must be called before Open: ShowDialogueUi, UpdateBackPrompt and ShowResponses all read
        /// uiSettings and currentDialogueChoices, which are only assigned here.
        /// </summary>
        public void PrepareForConversation(PlayerController pc, ConversationUISettings settings)
        {
            playerController = pc;
            ContinuePrompt.SetPlayerController(pc, 0.75f);
            BackPrompt.SetPlayerController(pc, 0.75f);

            uiSettings = settings;

            if(settings.IsSudiceDialogue)
            {
                currentDialogueChoices = sudiceChoicesUi; 
            }
            else
            {
                currentDialogueChoices = dialogueChoicesUi;
            }
        }

        /// <summary>
        /// The delegates are assigned before base.Awake runs. Both choice widgets feed the same
        /// handler and start inactive; only the one picked by PrepareForConversation is activated
        /// on Open.
        /// </summary>
        public override void Awake()
        {
            OnGiftProcessStarted_cb = OnGiftProcessStarted;
            OnGiftProcessCanceled_cb = OnGiftProcessCanceled;

            base.Awake();
            
            ContinuePrompt.OnUserAction += ContinuePrompt_OnUserAction;
            
            BackPrompt.OnUserAction += BackPrompt_OnUserAction;

            dialogueChoicesUi.OnPlayerResponse += OnPlayerResponseHandler;
            dialogueChoicesUi.gameObject.SetActive(false);

            sudiceChoicesUi.OnPlayerResponse += OnPlayerResponseHandler;
            sudiceChoicesUi.gameObject.SetActive(false);

            backPromptCG = BackPrompt.GetComponent<CanvasGroup>();

            responsesArray = new List<ResponseData>();
        }

        public override void Update()
        {
            base.Update();

            // Label and alpha are recomputed every frame because choice visibility can change at
            // any time.
            if(IsOpen)
            {
                // Update Back prompt
                UpdateBackPrompt();
            }

            // Gift events are polled whether or not the UI is open; a started gift process hides
            // the choices and both prompts.
            if(Globals.Instance)
            {
                Globals.Instance.Events.ProcessPersistentEvents(YagaEvents.GiftProcessStarted, YagaDialogueUIDSU.UniqueName, OnGiftProcessStarted_cb);
                Globals.Instance.Events.ProcessPersistentEvents(YagaEvents.GiftProcessCanceled, YagaDialogueUIDSU.UniqueName, OnGiftProcessCanceled_cb);
            }
        }

        public override void ShowSubtitle(Subtitle subtitle)
        {
            // Unless the entry sets SkipVO, a DialogueLineVO command for the entry's tag is put in
            // front of the entry's own sequence.
            bool skipVo = Field.LookupBool(subtitle.dialogueEntry.fields, "SkipVO");
            if (!skipVo)
            {
                subtitle.sequence = "DialogueLineVO(entrytag);" + subtitle.sequence;
            }

            // Right-to-left, French and Japanese text fixes are applied to the formatted text
            // before the base class displays it.
            if(LocalizedStrings.IsRTL())
            {
                subtitle.formattedText.text = I2.Loc.LocalizationManager.ApplyRTLfix(subtitle.formattedText.text, 15, true);
            }

            if(I2.Loc.LocalizationManager.CurrentLanguageCode=="fr")
            {
                subtitle.formattedText.text = I2.Loc.LocalizationManager.ApplyFRFix(subtitle.formattedText.text);
            }

            if (I2.Loc.LocalizationManager.CurrentLanguageCode == "ja")
            {
                string _text = subtitle.formattedText.text;
                if(!_text.Contains("\u200B"))
                {
                    //Do the JA fix
                    subtitle.formattedText.text = I2.Loc.LocalizationManager.ApplyJAFix(_text);
                }
            }

            base.ShowSubtitle(subtitle);

            // The dialogue can in some cases just show up an empty subtitle
            // In those cases we need to tell the panel that is should hide itself

            if(string.IsNullOrEmpty(subtitle.formattedText.text))
            {
                conversationUIElements.standardSubtitleControls.SupercedeOtherPanels(null);
            }

            // The ID label is hidden when no metadata exists and otherwise follows ShowLocHelpers;
            // e.g. conversation 12, entry 7 shows as Conversation/12/Entry/0007, since D4 pads the
            // id to four digits.
            if (subtitleIdContainer != null)
            {
                if (Yaga.MetaData == null)
                {
                    subtitleIdContainer.SetActive(false);
                    return;
                }

                subtitleIdContainer.SetActive(Yaga.MetaData.Settings.ShowLocHelpers);

                if (Yaga.MetaData.Settings.ShowLocHelpers)
                {
                    // set the subtitle ID, only when we show it
                    DialogueEntry e = subtitle.dialogueEntry;
                    string e_id = "Conversation/" + e.conversationID + "/Entry/" + e.id.ToString("D4");
                    if (subtitleIdText != null)
                    {
                        subtitleIdText.text = e_id;
                    }
                }
            }
        }

        public override void ShowResponses(Subtitle subtitle, Response[] responses, float timeout)
        {
            // Determine whether leave conversation option should be shown.
            if (subtitle != null)
            {
                // Order matters: the conversation setting is applied first, then
                // ForceShowLeaveOption, then ForceHideLeaveOption, so hiding wins when both flags
                // are set. With a null subtitle the leave choice keeps its previous state.
                currentDialogueChoices.SetLeaveChoiceEnabled(uiSettings.CanLeaveConversation);

                // Check force flags.
                bool forceShow = Field.LookupBool(subtitle.dialogueEntry.fields, "ForceShowLeaveOption");
                if(forceShow)
                {
                    currentDialogueChoices.SetLeaveChoiceEnabled(true);
                }
                bool forceHide = Field.LookupBool(subtitle.dialogueEntry.fields, "ForceHideLeaveOption");
                if(forceHide)
                {
                    currentDialogueChoices.SetLeaveChoiceEnabled(false);
                }
            }

            // Set up response choices.
            responsesArray.Clear();
            currentDialogueChoices.ResetChoices();
            // Choices and responsesArray are cleared before this early return, so an empty
            // response list leaves nothing selectable and the continue button untouched.
            if (responses == null || responses.Length == 0)
            {
                return;
            }

            // choiceIndex counts only shown choices; e.g. with responses A (hidden) and B, B
            // becomes choice 0 and responsesArray[0] holds B.
            int choiceIndex = 0;
            for (int i = 0; i < responses.Length; i++)
            {
                Response pcResponse = responses[i];
                FormattedText pcResponseText = pcResponse.formattedText;

                string personality = "neutral";
                ResponseData data = new ResponseData(pcResponse, null);


                // Same Conversation/ID/Entry/NNNN key as the subtitle ID label, built from the
                // response's destination entry and passed to the choice widget.
                string character_id = "Conversation/" + pcResponse.destinationEntry.conversationID + "/Entry/" + pcResponse.destinationEntry.id.ToString("D4");
                string costValue = Field.LookupValue(pcResponse.destinationEntry.fields, "CostValue");
                costValue = FormattedText.ParseCode(costValue);
                string costIcon = Field.LookupValue(pcResponse.destinationEntry.fields, "CostIcon");

                string pid = Field.LookupValue(pcResponse.destinationEntry.fields, "PersonalityTag");
                int personalityCost = 0;
                // With a PersonalityTag the choice carries that personality and its reputation
                // cost; without one it stays neutral with cost 0.
                if(!string.IsNullOrEmpty(pid))
                {
                    personality = pid;
                    data.PersonalityId = pid;
                    personalityCost = (int)Yaga.CurrentGame.Player.Reputation.ComputeCostOfChoice(pid);
                }

                
                bool isValid = pcResponse.enabled;
                bool hideIfDisabled = Field.LookupBool(pcResponse.destinationEntry.fields, "HideIfDisabled");
                bool hideIfFlagSet = false;
                string hideFlag = Field.LookupValue(pcResponse.destinationEntry.fields, "hideIfFlagTrue");
                if (!string.IsNullOrEmpty(hideFlag))
                {
                    if (Yaga.CurrentGame.WorldFlags.FlagHasState(hideFlag, "true"))
                    {
                        hideIfFlagSet = true;
                    }
                }
                // A response is skipped if it is disabled and marked HideIfDisabled, or if its
                // hideIfFlagTrue world flag is in state true; a disabled response without
                // HideIfDisabled is still shown, as not valid.
                if (!hideIfDisabled || isValid)
                {
                    if (!hideIfFlagSet)
                    {
                        currentDialogueChoices.SetChoice(choiceIndex, pcResponseText.text, isValid, 
                            playerController, personality, costValue,costIcon, personalityCost, character_id);

                        // The bad-luck tutorial hint is requested once for each shown choice with
                        // a positive personality cost.
                        if (personalityCost > 0)
                        {
                            YagaEventsHelper.ShowBadLuckHint("tutorial.bad_luck.choices", true, 7);
                        }

                        responsesArray.Add(data);
                        choiceIndex++;
                    }
                }
            }

            currentDialogueChoices.Show(playerController);

            // The continue prompt is shrunk and blocked while the choices are up.
            HideContinueButton();
        }

        /// <summary>
        /// Hides the current choice widget with duration 0, passing callback on to the widget's
        /// Hide.
        /// </summary>
        private void HideDialogueChoices(TweenCallback callback = null, bool fast = false)
        {
            currentDialogueChoices.Hide(0.0f, callback);
        }

        /// <summary>
        /// Index -1 stops the conversation. Otherwise only an interactable choice hides the widget
        /// and, if responsesArray holds that index, raises reputation by 1 for a tagged personality
        /// before handing the response to base.OnClick; a non-interactable pick leaves the choices
        /// up and does nothing else.
        /// </summary>
        private void OnPlayerResponseHandler(int index, bool choiceInteractable)
        {   
            //Hide dialogue choice UIs after selection
            if (index != -1 && choiceInteractable == true)
            {
                currentDialogueChoices.Hide();
            }


            if (index == -1)
            {
                DialogueManager.StopConversation();
            }
            else
            {
                if (choiceInteractable == true && responsesArray!=null && responsesArray.Count>index)
                {
                    ResponseData data = responsesArray[index];
                    // change reputation if need be
                    if(!string.IsNullOrEmpty(data.PersonalityId))
                    {
                        Entity player = this.playerController.Entity;
                        Globals.Instance.GameActions.ChangeReputation(player, data.PersonalityId,1);
                    }
                    base.OnClick(data.Reponse);
                }
            }
        }

        // Static callback from Game Actions to enable/disable the Continue button.
        // The button is disabled during conversation Tasks.
        public static bool IsContinueDisabled()
        {
            YagaDialogueUIDSU ui = DialogueManager.instance.dialogueUI as YagaDialogueUIDSU;
            // Returns false when the active dialogue UI is not this class or has been destroyed,
            // since the Unity object test fails for both.
            return (ui && ui.continueButtonDisabled);
        }

        /// <summary>
        /// Acts on whichever instance is the active DialogueManager UI and does nothing if that is
        /// not this class. Disabling blocks the continue prompt and sets continueButtonDisabled;
        /// visible only toggles the continue prompt's GameObject. The back prompt is enabled only
        /// if enabled is true and cancel or skip is allowed, which needs uiSettings from
        /// PrepareForConversation.
        /// </summary>
        public static void ContinueOrSkipEnable(bool enabled, bool visible = true)
        {
            YagaDialogueUIDSU ui = DialogueManager.instance.dialogueUI as YagaDialogueUIDSU;

            if (ui)
            {
                ui.ContinuePrompt.Blocked = !enabled;
                ui.ContinuePrompt.gameObject.SetActive(visible);
                ui.SetBackPromptEnabled(enabled && (ui.uiSettings.CanCancelConversation || ui.uiSettings.CanSkipConversation) );
                ui.continueButtonDisabled = !enabled;
            }
        }


        /// <summary>
        /// DOKill stops any running scale tween on the prompt first, so a show and a hide started
        /// close together do not fight; input is unblocked at once, not when the 0.4 s grow
        /// finishes.
        /// </summary>
        private void ShowContinueButton()
        {
            RectTransform rt = ContinuePrompt.transform as RectTransform;
            rt.DOKill();
            Tweener t = rt.DOScale(1.0f, 0.4f);
            t.SetEase(Ease.OutBack);
            ContinuePrompt.Blocked = false;
        }

        /// <summary>
        /// Mirror of ShowContinueButton: shrinks to scale 0 over 0.4 s and blocks input at once.
        /// </summary>
        private void HideContinueButton()
        {
            RectTransform rt = ContinuePrompt.transform as RectTransform;
            rt.DOKill();
            Tweener t = rt.DOScale(0.0f, 0.4f);
            t.SetEase(Ease.InBack);
            t.SetDelay(0f);
            ContinuePrompt.Blocked = true;
        }

        /// <summary>
        /// The local tween and unblock run before the base class handling.
        /// </summary>
        public override void ShowContinueButton(Subtitle subtitle)
        {
            ShowContinueButton();
            base.ShowContinueButton(subtitle);
        }

        public override void HideContinueButton(Subtitle subtitle)
        {
            HideContinueButton();
            base.HideContinueButton(subtitle);
        }

        public void OnPointerClick()
        {
        }

        /// <summary>
        /// A press first fast-forwards any speech-bubble panel still typing; |= makes every panel
        /// get DoFastForward, not just the first. Only when no panel fast-forwarded does the
        /// conversation continue.
        /// </summary>
        private void ContinuePrompt_OnUserAction(ControllerAwarePrompt sender)
        {
            bool bFastForwarded = false;
            foreach (StandardUISubtitlePanel panel in conversationUIElements.subtitlePanels)
            {
                SpeechBubbleSubtitlePanel speechBubblePanel = panel as SpeechBubbleSubtitlePanel;
                if (speechBubblePanel != null)
                {
                    bFastForwarded |= speechBubblePanel.DoFastForward();
                }
            }

            if (!bFastForwarded)
            {
                OnContinue();       // Inherited from base class.
            }
        }

        /// <summary>
        /// Same scale tween and blocking as for the continue prompt.
        /// </summary>
        private void HideBackPrompt()
        {
            RectTransform rt = BackPrompt.transform as RectTransform;
            rt.DOKill();
            Tweener t = rt.DOScale(0.0f, 0.4f);
            t.SetEase(Ease.InBack);
            t.SetDelay(0f);
            BackPrompt.Blocked = true;
        }

        private void ShowBackPrompt()
        {
            RectTransform rt = BackPrompt.transform as RectTransform;
            rt.DOKill();
            Tweener t = rt.DOScale(1.0f, 0.4f);
            t.SetEase(Ease.OutBack);
            BackPrompt.Blocked = false;
        }

        /// <summary>
        /// With choices hidden the prompt offers Skip if skipping is allowed; with choices shown it
        /// offers Cancel if cancelling is allowed. Otherwise the prompt stays active but fully
        /// transparent at alpha 0.
        /// </summary>
        protected void UpdateBackPrompt()
        {
            string textTerm = "Ui.Action.Cancel";
            float target_alpha = 0.0f;
            if (currentDialogueChoices.Hidden && uiSettings.CanSkipConversation)
            {
                textTerm = "Ui.Action.Skip";
                target_alpha = 1.0f;
            }
            if (!currentDialogueChoices.Hidden && uiSettings.CanCancelConversation)
            {
                textTerm = "Ui.Action.Cancel";
                target_alpha = 1.0f;
            }
            if(BackPromptText != null)
            {
                BackPromptText.Term = textTerm;
            }
            backPromptCG.alpha = target_alpha;
        }

        /// <summary>
        /// backPromptCG sits on the back prompt itself, so this activates or deactivates the whole
        /// prompt.
        /// </summary>
        private void SetBackPromptEnabled(bool enabled)
        {
            backPromptCG.gameObject.SetActive(enabled);
        }

        /// <summary>
        /// Uses the same conditions as UpdateBackPrompt, so the action matches the label shown;
        /// when neither holds, the press does nothing.
        /// </summary>
        protected virtual void BackPrompt_OnUserAction(ControllerAwarePrompt sender)
        {
            if (currentDialogueChoices.Hidden && uiSettings.CanSkipConversation)
            {
                DoFastForward();
            }
            else if (!currentDialogueChoices.Hidden && uiSettings.CanCancelConversation)
            {
                DialogueManager.StopConversation();
            }
        }

        /// <summary>
        /// Walks forward from the current state, following the PC auto response or the first NPC
        /// response; the NPC check comes second and so wins. The walk stops at a state that has
        /// responses but neither kind, i.e. a player choice, and jumps there. Reaching a state with
        /// no responses ends the conversation instead. Example: NPC line, NPC line, then a menu
        /// lands on the menu state.
        /// </summary>
        private void DoFastForward()
        {
            ConversationState state = DialogueManager.Instance.CurrentConversationState;
            Response response = null;
            do
            {
                if (!state.HasAnyResponses)
                {
                    state = null;
                    DialogueManager.StopConversation();
                    return;
                }
                response = null;
                if (state.HasPCAutoResponse) response = state.PCAutoResponse;
                if (state.HasNPCResponse) response = state.FirstNPCResponse;
                if (response != null) state = DialogueManager.Instance.ConversationModel.GetState(response.destinationEntry);
            }
            while (response != null);

            // GotoState is skipped when the current state already waits for the player.
            if (state != DialogueManager.Instance.CurrentConversationState)
            {
                DialogueManager.Instance.ConversationController.GotoState(state);
            }
        }

        /// <summary>
        /// Hides the choices, the back prompt and the continue prompt while a gift process runs.
        /// </summary>
        private void OnGiftProcessStarted(YagaEventArgs eventArgs)
        {
            HideDialogueChoices(null, false);
            HideBackPrompt();
            HideContinueButton();
        }

        private void OnGiftProcessCanceled(YagaEventArgs eventArgs)
        {
        }


        /// <summary>
        /// Sets the audio manager's IsDialogueOpen flag for as long as this UI is open.
        /// </summary>
        public override void Open()
        {
            base.Open();
            ShowDialogueUi();

            YagaAudioManager.IsDialogueOpen = true;
        }

        public override void Close()
        {
            base.Close();
            HideDialogueUi();

            YagaAudioManager.IsDialogueOpen = false;
        }

        /// <summary>
        /// The choice widget is activated but hidden instantly, so ShowResponses can show it later.
        /// The back prompt is scaled in and then kept active only if skip or cancel is allowed.
        /// Explicit is set on the coins and body parts event only when showing.
        /// </summary>
        private void ShowDialogueUi()
        {
            Yaga.Director.SetDialogueInput();

            currentDialogueChoices.gameObject.SetActive(true);
            currentDialogueChoices.Hide(0.0f, null, true);

            ShowBackPrompt();
            SetBackPromptEnabled(uiSettings.CanSkipConversation || uiSettings.CanCancelConversation);

            currentDialogueChoices.SetLeaveChoiceEnabled(uiSettings.CanLeaveConversation);

            
            if(uiSettings.CoinsAndBodyPartsUI)
            {
                uint eventID = YagaEvents.CoinsAndBodyPartsUI;
                CoinsAndBodyPartsUIEventArgs eventArgs = new CoinsAndBodyPartsUIEventArgs();
                eventArgs.Visible = true;
                eventArgs.Explicit = true;

                YagaEventsHelper.PostEventS(eventID, eventArgs);
            }
        }

        /// <summary>
        /// DialogueUIWasHidden is posted only once the choice widget is inactive: at once if it is
        /// already hidden, otherwise from the hide callback.
        /// </summary>
        private void HideDialogueUi()
        {
            Yaga.Director.SetGameplayInput();

            HideBackPrompt();

            if (currentDialogueChoices.Hidden)
            {
                currentDialogueChoices.gameObject.SetActive(false);
                var e = Globals.Instance.Events;
                uint eid = YagaEvents.DialogueUIWasHidden;
                StartConversastionEventArgs args = new StartConversastionEventArgs();
                args.PlayerController = playerController;
                e.PostPersistentEvent(eid, args);
            }
            else
            {

                HideDialogueChoices(() => {
                    currentDialogueChoices.gameObject.SetActive(false);
                    var e = Globals.Instance.Events;
                    uint eid = YagaEvents.DialogueUIWasHidden;
                    StartConversastionEventArgs args = new StartConversastionEventArgs();
                    args.PlayerController = playerController;
                    e.PostPersistentEvent(eid, args);
                    });
            }

            if(uiSettings.CoinsAndBodyPartsUI)
            {
                uint eventID = YagaEvents.CoinsAndBodyPartsUI;
                CoinsAndBodyPartsUIEventArgs eventArgs = new CoinsAndBodyPartsUIEventArgs();
                eventArgs.Visible = false;

                YagaEventsHelper.PostEventS(eventID, eventArgs);
            }
        }

        /// <summary>
        /// Does nothing unless the active dialogue UI is this class. It clears the continue block
        /// and reactivates the ID container, every subtitle panel and both prompts, undoing what
        /// ContinueOrSkipEnable or other code may have switched off.
        /// </summary>
        public static void ResetDialogueUI()
        {
            YagaDialogueUIDSU ui = DialogueManager.instance.dialogueUI as YagaDialogueUIDSU;

            if (ui != null)
            {
                ui.continueButtonDisabled = false;
                // Need to reset the canvases for the next conversastion
                if (ui.subtitleIdContainer != null)
                {
                    ui.subtitleIdContainer.gameObject.SetActive(true);
                }
                for (int i = 0; i < ui.conversationUIElements.subtitlePanels.Length; i++)
                {
                    ui.conversationUIElements.subtitlePanels[i].gameObject.SetActive(true);
                }
                ui.ContinuePrompt.gameObject.SetActive(true);
                ui.BackPrompt.gameObject.SetActive(true);
            }
        }
    }
}
