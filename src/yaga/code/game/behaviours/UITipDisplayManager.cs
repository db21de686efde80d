/*
 * Shows a single tip panel driven by bus events. A show event fills either the button-prompt hint
 * or the bad-luck hint, scales the panel up with a DOTween scale tween and starts a countdown of
 * OnScreenDuration in UI time. Update scales the panel back to zero when the countdown runs out,
 * and a hide event or an opening dialogue scales it out early. Showing again while the tip is on
 * screen only replaces the text and restarts the countdown, without replaying the scale-in.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game.ui;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
    public class UITipDisplayManager : MonoBehaviour
    {
        /// <summary>
        /// Chooses which of the two panel roots ShowTipEvent activates.
        /// </summary>
        public enum HintType
        {
            ButtonPromptHint,
            BadLuckHint
        }

        private const string UniqueName = "ui_tip_display_manager";
        public GameObject GameTipGameobject;
        [Header("Timing")] public float OnScreenDuration = 3.0f;
        public float AnimationDuration = 0.4f;

        [Header("Prompt Hint")] public Transform promptHintRoot;
        public ControllerAwarePrompt promptObject;
        public TextMeshProUGUI promptMainText;
        public TextMeshProUGUI promptPrefixText;

        [Header("Bad Luck Hint")] public Transform badLuckHintRoot;
        public TextMeshProUGUI badLuckText;

        /// <summary>
        /// Current scale tween; it is killed before a new one starts, so two tweens never drive the
        /// scale at once.
        /// </summary>
        private Tween tipDisplayTween;
        private bool isOnScreen;
        /// <summary>
        /// Seconds left before the tip hides itself, reset to OnScreenDuration by every show event.
        /// </summary>
        private float timelapse;
        private RectTransform rectTransform;

        private YagaBusSystem.FrameEventCallback ShowTipEvent_cb;
        private YagaBusSystem.FrameEventCallback HideTipEvent_cb;
        private YagaBusSystem.FrameEventCallback OnShowDialogueUI_cb;

        #region Monobehaviour Methods

        void Start()
        {
            this.ShowTipEvent_cb = this.ShowTipEvent;
            this.HideTipEvent_cb = this.HideTipEvent;
            this.OnShowDialogueUI_cb = this.OnShowDialogueUI;

            this.rectTransform = this.GameTipGameobject.transform as RectTransform;
            // Passing true gives a zero-duration tween, so the panel starts at scale 0 with no
            // visible animation.
            HideTip(true);
        }

        void Update()
        {
            YagaBusSystem eventBus = Globals.Instance.Events;
            eventBus.ProcessPersistentEvents(YagaEvents.ShowTipIndicator, UniqueName, this.ShowTipEvent_cb);
            eventBus.ProcessPersistentEvents(YagaEvents.HideTipIndicator, UniqueName, this.HideTipEvent_cb);
            eventBus.ProcessPersistentEvents(YagaEvents.ShowDialogueUI, UniqueName, this.OnShowDialogueUI_cb);

            if (isOnScreen)
            {
                // Counts down in UI time; once the value reaches zero or below, isOnScreen is
                // cleared first so the hide runs only once.
                timelapse -= YagaTime.GetElapsedUITime();
                if (timelapse <= 0.0f)
                {
                    isOnScreen = false;
                    HideTip();
                }
            }
        }

        void OnBadLuckChanged(YagaEventArgs eventArgs)
        {
        }

        #endregion

        #region Events

        void ShowTipEvent(YagaEventArgs eventArgs)
        {
            // Assumes TipIndicatorEventArgs; each text field and the prompt are written only when
            // they are assigned.
            TipIndicatorEventArgs args = eventArgs as TipIndicatorEventArgs;
            if (args.hintType == HintType.ButtonPromptHint)
            {
                if (promptPrefixText)
                {
                    promptPrefixText.text = args.hintPrefix;
                }

                if (promptMainText)
                {
                    promptMainText.text = args.hintText;
                }

                //RTL swapping hint prefix with main text
                if (LocalizedStrings.IsRTL())
                {
                    if (promptPrefixText)
                    {
                        promptPrefixText.text = args.hintText;
                    }

                    if (promptMainText)
                    {
                        promptMainText.text = args.hintPrefix;
                    }
                }

                if (promptObject)
                {
                    // The prompt takes the event's button id, usage and player.
                    promptObject.UIAction = args.buttonId;
                    promptObject.Usage = args.Usage;
                    promptObject.SetPlayerController(args.playerController);
                }

                this.promptHintRoot.gameObject.SetActive(true);
                this.badLuckHintRoot.gameObject.SetActive(false);
            }

            if (args.hintType == HintType.BadLuckHint)
            {
                if (badLuckText)
                {
                    badLuckText.text = args.hintText;
                }

                this.promptHintRoot.gameObject.SetActive(false);
                this.badLuckHintRoot.gameObject.SetActive(true);
            }

            // The scale-in starts only from the hidden state; the countdown below restarts either
            // way.
            if (!isOnScreen)
            {
                ShowTip(args.Fast);
            }

            isOnScreen = true;
            timelapse = OnScreenDuration;
        }

        void HideTipEvent(YagaEventArgs eventArgs)
        {
            TipIndicatorEventArgs args = eventArgs as TipIndicatorEventArgs;
            // Clearing isOnScreen stops the countdown; Fast hides with a zero-duration tween.
            isOnScreen = false;
            HideTip(args.Fast);
        }

        #endregion

        #region Private Methods

        void ShowTip(bool fast = false)
        {
            // Fast gives zero duration. For example, with AnimationDuration at 0.4, a normal show
            // grows from the current scale to 1 over 0.4 seconds with OutQuart easing, starting
            // from wherever an interrupted hide left it.
            var duration = !fast ? this.AnimationDuration : 0.0f;

            if (tipDisplayTween != null)
            {
                tipDisplayTween.Kill();
            }

            tipDisplayTween = rectTransform.DOScale(1.0f, duration).SetEase(Ease.OutQuart);
            tipDisplayTween.easeOvershootOrAmplitude = 0.1f;
        }

        void HideTip(bool fast = false)
        {
            var duration = !fast ? this.AnimationDuration : 0.0f;

            if (tipDisplayTween != null)
            {
                tipDisplayTween.Kill();
            }

            tipDisplayTween = rectTransform.DOScale(0.0f, duration).SetEase(Ease.InOutQuad);
            tipDisplayTween.easeOvershootOrAmplitude = 0.1f;
        }
        #endregion

        #region Event Callbacks

        /// <summary>
        /// Any open dialogue hides the tip. isOnScreen is cleared, so the next show event scales
        /// the tip in again.
        /// </summary>
        void OnShowDialogueUI(YagaEventArgs eventArgs)
        {
            isOnScreen = false;
            HideTip();
        }

        #endregion
    }
}
