/*
 * Lays out four dialogue option slots found by child path, fills them with text from Options, and
 * animates them in and out. Awake sizes the arrays and caches each slot's transform, text and
 * prompt. Update repositions the slots from offsets every frame, mirrored when Flipped, and
 * refreshes their text while dirty. Show scales the slots in and, when given a player controller,
 * subscribes to each prompt so that a user action raises OnPlayerResponse with the slot index and
 * its text. Hide scales them out and unsubscribes. In the editor, references are fetched again
 * each frame.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using yaga.code.game.behaviours;
using yaga.code.game.utils;

namespace yaga.code.game.ui
{
    [ExecuteInEditMode]
    public class DialogueOptions : MonoBehaviour
    {
        /// <summary>
        /// The index is the slot number from 0 to 3, and choice is that slot's text.
        /// </summary>
        public delegate void PlayerResponse(int index, string choice);
        public event PlayerResponse OnPlayerResponse;

        public string[] Options;
        public bool[] OptionsEnabled;

        [Header("Layout")]
        public bool Flipped;
        public bool ShouldFlip = true;
        /// <summary>
        /// There is one offset per slot. UpdatePositions reads all four every frame, so this array
        /// needs at least four entries.
        /// </summary>
        public Vector2[] offsets;

        /// <summary>
        /// This is set in Awake and in edit-mode Update and never reset here, so UpdateOptions runs
        /// every frame.
        /// </summary>
        private bool IsDirty;
        private RectTransform[] optionTransforms;
        private List<ControllerAwarePrompt> prompts;
        private Text[] optionTexts;
        /// <summary>
        /// This starts true so the first Show runs. Show and Hide each return early when already in
        /// the requested state, which keeps prompt handlers from being subscribed twice.
        /// </summary>
        private bool hidden;

        public void Awake()
        {
            // This replaces any serialized Options with four null strings, so options must be set
            // after Awake.
            Options = new string[TotalNrOfOptions];
            hidden = true;
            prompts = new List<ControllerAwarePrompt>();

            optionTransforms = new RectTransform[4];
            optionTexts = new Text[4];
            OptionsEnabled = new bool[4];
            for (int i = 0; i < 4; i++)
            {
                OptionsEnabled[i] = true;
            }
            GetReferences();
            IsDirty = true;
        }

        private void SetPlayerController(PlayerController playerController)
        {
            foreach (ControllerAwarePrompt prompt in prompts)
            {
                if (prompt != null)
                {
                    prompt.SetPlayerController(playerController, Globals.Instance.GameFeelTweakables.PromptInputDelay);
                }
            }
        }

        /// <summary>
        /// The index must be 0 to 3. A disabled slot shows at 75% alpha. If the slot has no
        /// CanvasGroup, the flag is still stored but nothing is dimmed.
        /// </summary>
        public void SetEnabled(int index, bool enabled)
        {
            OptionsEnabled[index] = enabled;
            CanvasGroup canvasG = optionTransforms[index].GetComponent<CanvasGroup>();

            if (!canvasG)
            {
                return;
            }

            if (enabled)
            {
                canvasG.alpha = 1f;
            }
            else
            {
                canvasG.alpha = 0.75f;
            }
        }

        private void GetReferences()
        {
            for (int i = 0; i < 4; i++)
            {
                // This expects the children canvas/option_0 to option_3, each with text and prompt
                // children. A missing text child throws when .gameObject is accessed.
                optionTransforms[i] = transform.Find(string.Format("canvas/option_{0}", i)) as RectTransform;
                optionTexts[i] = transform.Find(string.Format("canvas/option_{0}/text", i)).gameObject.GetComponent<Text>();
                prompts.Add(transform.Find(string.Format("canvas/option_{0}/prompt", i)).GetComponent<ControllerAwarePrompt>());
            }
        }

        private void UpdatePositions()
        {
            for (int i = 0; i < 4; i++)
            {
                if (Flipped)
                {
                    // Only x is mirrored, so an offset of (50, 20) becomes (-50, 20). The pivot
                    // moves to the right edge so the option extends leftward from the mirrored
                    // point.
                    optionTransforms[i].localPosition = Vector3.Scale(offsets[i], new Vector3(-1, 1, 1));
                    optionTransforms[i].pivot = new Vector2(1, 0.5f);
                }
                else
                {
                    optionTransforms[i].localPosition = offsets[i];
                    optionTransforms[i].pivot = new Vector2(0, 0.5f);
                }
            }
        }

        private void UpdateOptions()
        {
            if (Options == null)
            {
                return;
            }

            for (int i = 0; i < TotalNrOfOptions; i++)
            {
                // A slot past the end of Options or with null or empty text is hidden. For
                // example, Options of length 2 hides slots 2 and 3.
                if (i >= Options.Length || string.IsNullOrEmpty(Options[i]))
                {
                    optionTransforms[i].gameObject.SetActive(false);
                }
                else
                {
                    optionTransforms[i].gameObject.SetActive(true);
                    optionTexts[i].text = Options[i];
                }
            }
        }

        public void Update()
        {
            if (!Application.isPlaying)
            {
                GetReferences();
                IsDirty = true;
            }

            UpdatePositions();

            if (IsDirty)
            {
                UpdateOptions();
            }
        }

        public void Show(PlayerController playerController = null)
        {
            if (!hidden)
            {
                return;
            }

            for (int i = 0; i < 4; i++)
            {
                // The durations are staggered at 0.6, 0.7, 0.8 and 0.9 s after a 0.1 s delay.
                // DOKill first stops any running hide tween on that slot.
                float speed = 0.6f + i * 0.1f;
                optionTransforms[i].DOKill();
                Tweener scaleTween = optionTransforms[i].DOScale(1f, speed);
                scaleTween.SetDelay(0.1f);
                scaleTween.easeOvershootOrAmplitude = 0.1f;
                scaleTween.SetEase(Ease.OutElastic);
            }

            // Without a controller the slots still animate in, but no prompt is subscribed, so
            // this Show cannot lead to OnPlayerResponse.
            if (playerController)
            {
                SetPlayerController(playerController);

                foreach (ControllerAwarePrompt prompt in prompts)
                {
                    if (prompt != null)
                    {
                        prompt.OnUserAction += OnUserAction;
                    }
                }
            }
            hidden = false;
        }

        private void OnUserAction(ControllerAwarePrompt cap)
        {
            // The list position matches the slot number because GetReferences adds the prompts in
            // slot order.
            int index = prompts.IndexOf(cap);
            if (OnPlayerResponse != null) { OnPlayerResponse(index, Options[index]); }
        }

        public void Hide(bool fast = false)
        {
            if (hidden)
            {
                return;
            }

            for (int i = 0; i < 4; i++)
            {
                if (!fast)
                {
                    // The durations shrink per slot to 0.4, 0.3, 0.2 and 0.1 s, and are clamped to
                    // at least 0.1.
                    float speed = Mathf.Max(0.4f - (0.1f * i), 0.1f);
                    optionTransforms[i].DOKill();
                    optionTransforms[i].DOScale(0f, speed).SetEase(Ease.InExpo);

                }
                else
                {
                    // A fast hide kills running tweens and snaps the scale, so a running Show tween
                    // cannot scale the option back up.
                    optionTransforms[i].DOKill();
                    optionTransforms[i].localScale = Vector2.zero;
                }
            }

            // Removing a handler that was never added does nothing, so this is harmless after a
            // Show that had no controller.
            foreach (ControllerAwarePrompt prompt in prompts)
            {
                if (prompt != null)
                {
                    prompt.OnUserAction -= OnUserAction;
                }
            }
            hidden = true;
        }

        /// <summary>
        /// The texts become empty strings, so the slots hide on the next Update because
        /// UpdateOptions treats empty text as absent.
        /// </summary>
        public void ClearOptions()
        {
            for (int i = 0; i < TotalNrOfOptions; i++)
            {
                Options[i] = string.Empty;
            }
        }

        private const int TotalNrOfOptions = 4;
    }
}
