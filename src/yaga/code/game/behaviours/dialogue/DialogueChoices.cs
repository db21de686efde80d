/*
 * Drives up to four dialogue choices plus an optional leave choice. It finds their frames under
 * fixed child names, fills them through SetChoice, and animates them in and out with DOTween scale
 * tweens. A child DialogueInput handles navigation and reports picks back through
 * OnPlayerResponseHandler. That handler hides the unpicked choices, blocks the picked frame and
 * forwards the pick on OnPlayerResponse. The choices array also marks which slots are filled: an
 * empty string means the slot holds nothing, and Show and the navigation helpers skip such slots.
 * Show and Hide alternate through the hidden flag; since it starts false, the first call that
 * takes effect is Hide.
 */
using System.Collections.Generic;
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using yaga.code.engine;
using yaga.code.game.utils;
using TMPro;
using Input = Rewired.Input;

namespace yaga.code.game.behaviours.dialogue
{
    public class DialogueChoices : YagaBehaviour
    {
        public event PlayerResponse OnPlayerResponse;

        public bool Hidden { get { return this.hidden; } }

        /// <summary>
        /// Fixed slot count; every per-slot array is sized to it, and a matching "selection_N"
        /// child must exist for each index from 0 to 3.
        /// </summary>
        public const int NrChoices = 4;

        private string[] choices;
        private bool[] choicesInteractable;
        private RectTransform[] choiceTransforms;
        private DialogueChoiceFrame[] choiceFrames;
        private RectTransform leaveChoice;
        private DialogueChoiceFrame leaveChoiceFrame;
        private TextMeshProUGUI[] choiceTexts;
        private Image[] choiceThumbnails;
        private Image[] costIconThumbnails;
        private DialogueInput dialogueInput;
        private RectTransform selectPrompt;
        private bool hidden;

        public override void GetReferences()
        {
            base.GetReferences();

            // The input child is given this object and its response event is routed through
            // OnPlayerResponseHandler before reaching outside listeners.
            this.dialogueInput = this.transform.Find("input").GetComponent<DialogueInput>();
            this.dialogueInput.SetChoices(this);
            this.dialogueInput.OnPlayerResponse += this.OnPlayerResponseHandler;

            this.choices = new string[NrChoices];
            this.choicesInteractable = new bool[NrChoices];
            this.choiceTransforms = new RectTransform[NrChoices];
            this.choiceTexts = new TextMeshProUGUI[NrChoices];
            this.choiceFrames = new DialogueChoiceFrame[NrChoices];
            this.choiceThumbnails = new Image[NrChoices];
            this.costIconThumbnails = new Image[NrChoices];

            for (int i = 0; i < NrChoices; i++)
            {
                var choice = this.transform.Find("selection_" + i) as RectTransform;

                // A slot may sit directly under this object or be nested inside a "thought_N"
                // parent, so both paths are tried.
                if (choice == null)
                {
                    choice = this.transform.Find("thought_" + i + "/selection_" + i) as RectTransform;
                }

                this.choiceTransforms[i] = choice;
                this.choiceFrames[i] = choice.Find("frame").GetComponent<DialogueChoiceFrame>();
                this.choiceTexts[i] = choice.Find("frame/text").GetComponent<TextMeshProUGUI>();
                this.choiceThumbnails[i] = choice.Find("frame").GetComponent<DialogueChoiceFrame>().Thumbnail;
                this.costIconThumbnails[i] = choice.Find("frame").GetComponent<DialogueChoiceFrame>().CostIcon;
            }

            this.leaveChoice = this.transform.Find("leave") as RectTransform;

            if(leaveChoice)
                this.leaveChoiceFrame = leaveChoice.Find("frame").GetComponent<DialogueChoiceFrame>();

            // Slots start empty and inactive until SetChoice fills them.
            ResetChoices();

            this.selectPrompt = this.transform.Find("select_prompt") as RectTransform;
        }

        public void SetLeaveChoiceEnabled(bool enabled)
        {
            if (leaveChoice != null)
                this.leaveChoice.gameObject.SetActive(enabled);

            // Input is told in either case, even when no leave object exists.
            dialogueInput.SetLeaveEnabled(enabled);
        }

        public void ResetChoices()
        {
            for (int i = 0; i < NrChoices; i++)
            {
                this.choices[i] = string.Empty;
                // Slots default to interactable; SetChoice overrides this per slot.
                this.choicesInteractable[i] = true;
            }

            for (int i = 0; i < NrChoices; i++)
                this.choiceTransforms[i].gameObject.SetActive(false);
        }

        public void SetChoice(int i, string choice, bool choiceInteractable, PlayerController playerController, string avatarId)
        {
            // Shorter overload with no cost, no cost icon and zero bad-luck cost.
            SetChoice(i, choice, choiceInteractable, playerController, avatarId, null, null, 0);
        }

        public void SetThumbnails(List<Sprite> thumbnails)
        {
            for (var i = 0; i < choiceFrames.Length; i++)
            {
                Sprite thumbnail = null;

                // A null list or a list shorter than the slot count leaves the remaining slots
                // without thumbnails.
                if (thumbnails != null && i < thumbnails.Count)
                {
                    thumbnail = thumbnails[i];
                }

                if (thumbnail != null)
                {
                    choiceFrames[i].EnableThumbnailsImages(true);
                    choiceThumbnails[i].sprite = thumbnail;
                }
                else
                {
                    choiceFrames[i].EnableThumbnailsImages(false);
                }
            }
        }

        public void SetChoice(int i, string choice, bool choiceInteractable, PlayerController playerController, string avatarId, string cost = null, string costIconID = null, int badLuckCost = 0, string entryLocId = null)
        {
            if (LocalizedStrings.IsRTL())
            {
                // The RTL fix is skipped for text with the '↕' marker, which the frame later
                // splits into visible and hover parts.
                if (!choice.Contains('↕'.ToString()))
                {
                    choice = LocalizationManager.ApplyRTLfix(choice, 0, false);
                }
            }

            if (LocalizationManager.CurrentLanguageCode == "fr")
            {
                choice = LocalizationManager.ApplyFRFix(choice);
            }

            this.choices[i]  = choice;

            // Interactability only changes the slot's CanvasGroup alpha here; the flag is stored
            // for DialogueInput to query through IsChoiceInteractable.
            SetInteractable(i, choiceInteractable);

            // The text is set first without a cost, and the cost label is hidden; both are
            // restored below only when a cost icon is found.
            this.choiceFrames[i].SetText(choice, playerController, avatarId, null);
            this.choiceFrames[i].EntryLocId = entryLocId;
            this.choiceFrames[i].EnableCostIconImages(false);

            if(costIconThumbnails != null && costIconThumbnails[i] != null)
                costIconThumbnails[i].sprite = null;

            if (!string.IsNullOrEmpty(costIconID))
            {
                // An unknown icon ID yields no sprite, so the slot keeps the hidden cost label and
                // shows no cost text.
                var costIconSprite = Globals.Instance.CostIconData.GetIconForID(costIconID);
                if (costIconSprite)
                {
                    this.choiceFrames[i].EnableCostIconImages(true);

                    if(costIconThumbnails != null && costIconThumbnails[i] != null)
                        costIconThumbnails[i].sprite = costIconSprite;

                    // Cost text is shown only together with a found icon; a cost string without an
                    // icon ID is ignored.
                    if (!string.IsNullOrEmpty(cost))
                    {
                        this.choiceFrames[i].SetText(choice, playerController, avatarId, cost);
                    }
                }
            }

            this.choiceFrames[i].SetupBadLuckCost(badLuckCost);

            // Activation happens last, after every part of the frame is filled.
            this.choiceTransforms[i].gameObject.SetActive(true);
        }

        public int GetNextAvailableChoice(int currentChoice)
        {
            // The search includes currentChoice itself. Example: with slots "A", "", "C", "" a
            // call with 1 returns 2, and a call with 3 returns -1.
            for(var i = currentChoice; i < this.choices.Length; i++)
            {
                if(this.choices[i] != string.Empty)
                {
                    return i;
                }
            }

            return -1;
        }

        public int GetPreviousAvailableChoice(int currentChoice)
        {
            // This search also includes the start slot. With slots "A", "", "C", "", a call with 1
            // returns 0, and a call with -1 returns -1 without checking any slot.
            for(var i = currentChoice; i >= 0; i--)
            {
                if(this.choices[i] != string.Empty)
                {
                    return i;
                }
            }

            return -1;
        }

        public bool HasChoice(int i)
        {
            return i < this.choices.Length && this.choices[i] != string.Empty;
        }

        public bool IsChoiceInteractable(int i)
        {
            return this.choicesInteractable[i];
        }

        public void SetInteractable(int index, bool choiceInteractable)
        {
            this.choicesInteractable[index] = choiceInteractable;
            CanvasGroup canvasGroup = choiceTransforms[index].GetComponent<CanvasGroup>();
            // Needs a CanvasGroup on each slot transform; non-interactable slots are drawn at 60%
            // opacity.
            canvasGroup.alpha = !choiceInteractable ? 0.6f : 1f;
        }

        public void Hide(float delay = 0.0f, TweenCallback callback = null, bool fast = false)
        {
            if (this.hidden) return;

            this.dialogueInput.Hide(delay, fast);

            for (int i = 0; i < NrChoices; i++)
            {
                // The fast path kills running tweens and snaps every scale to zero, and the
                // callback is never invoked.
                if (fast)
                {
                    choiceTransforms[i].DOKill(false);
                    choiceTransforms[i].localScale = Vector2.zero;
                }
                else
                {
                    Tween tween = HideChoice(i, delay);

                    // The callback rides on slot 0, which has the longest tween (0.4 s against
                    // 0.3, 0.2 and 0.1 s) and the same delay, so it fires after every slot has
                    // shrunk.
                    if (i == 0 && callback != null)
                        tween.OnComplete(callback);
                }
            }

            if (fast)
            {
                selectPrompt.DOKill(false);
                ((RectTransform)this.selectPrompt).localScale = Vector2.zero;

                if (leaveChoice)
                {
                    leaveChoice.DOKill(false);
                    (leaveChoice).localScale = Vector2.zero;
                }
            }
            else
            {
                selectPrompt.DOKill(false);

                var myTween = selectPrompt.DOScale(0f, 0.4f);

                myTween.SetEase(Ease.InBack);
                myTween.SetDelay(delay);

                if (leaveChoice)
                {
                    leaveChoice.DOKill(false);
                    var myotherTween = leaveChoice.DOScale(0f, 0.4f);
                    myotherTween.SetEase(Ease.InBack);
                    myotherTween.SetDelay(delay);
                }
            }

            // Set at once, before the tweens finish, so a Show called mid-animation kills them and
            // scales back up.
            this.hidden = true;
        }

        private Tween HideChoice(int i, float delay)
        {
            // Each later slot shrinks faster: slot 0 takes 0.4 s, slot 1 0.3 s, slot 2 0.2 s and
            // slot 3 0.1 s; the 0.1 s floor keeps any later index from reaching zero or below.
            var duration = Mathf.Max((0.4f - 0.1f * i), 0.1f);

            // Killing first stops a running show tween from fighting the new shrink.
            choiceTransforms[i].DOKill(false);

            var tween = choiceTransforms[i].DOScale(0f, duration);
            tween.SetDelay(delay);
            tween.SetEase(Ease.InBack);

            return tween;
        }

        public void Show(PlayerController playerController)
        {
            if (!this.hidden)
                return;

            dialogueInput.enabled = true;
            this.dialogueInput.Show(playerController);

            for (int i = 0; i < NrChoices; i++)
            {
                // Empty slots stay inactive from ResetChoices, so they need no tween.
                if (choices[i] == string.Empty)
                    continue;

                // Slots grow in order of growing duration (0.2, 0.3, 0.4 and 0.5 s), all after a
                // 0.1 s delay, which staggers their arrival.
                var duration = 0.2f + 0.1f * i;

                choiceTransforms[i].DOKill(false);

                var tween = choiceTransforms[i].DOScale(1f, duration);
                tween.SetDelay(0.1f);
                tween.SetEase(Ease.OutBack);
                // Unblocking before Deselect matters, because Deselect ignores blocked frames;
                // this clears the look left by a previous pick.
                choiceFrames[i].Blocked = false;
                choiceFrames[i].Deselect();
            }

            selectPrompt.DOKill(false);

            var myTween = selectPrompt.DOScale(1f, 0.4f);
            myTween.SetEase(Ease.OutBack);


            if (leaveChoice)
            {
                leaveChoice.DOKill(false);
                var myotherTween = leaveChoice.DOScale(1f, 0.4f);
                myotherTween.SetEase(Ease.OutBack);
                leaveChoiceFrame.Blocked = false;
                leaveChoiceFrame.Deselect();
            }

            this.hidden = false;


            // The first choice is presented only after the hidden flag is cleared.
            dialogueInput.PresentFirstChoice();
        }

        private void OnPlayerResponseHandler(int index, bool choiceInteractable)
        {
            if (choiceInteractable)
            {
                // Index -1 stands for the leave choice, so every numbered slot is shrunk in that
                // case.
                for (int i = 0; i < this.choiceTransforms.Length; i++)
                {
                    if (i != index)
                    {
                        HideChoice(i, 0);
                    }
                }

                dialogueInput.enabled = false;

                if (index == -1)
                {
                    if (leaveChoiceFrame != null)
                        leaveChoiceFrame.Blocked = true;
                }
                else
                {
                    // Blocking keeps the picked frame in its selected look, since later Select or
                    // Deselect calls are ignored until Show unblocks it.
                    choiceFrames[index].Blocked = true;
                }

                dialogueInput.DisableSelectAction();
            }

            // A non-interactable pick skips the hiding above but is still forwarded to listeners.
            if (this.OnPlayerResponse != null)
                this.OnPlayerResponse(index, choiceInteractable);
        }
    }
}
