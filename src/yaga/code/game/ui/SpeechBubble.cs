/*
 * Draws a speech bubble that follows a world object and reveals its text over time with TextMesh
 * Pro. SetText strips markup tags, measures the text, sizes the text and frame within MaxWidth and
 * returns the bubble's world width. Each frame, Update moves the bubble, advances the typing by
 * characters or words with punctuation pauses, rebuilds the visible text with tags reinserted, and
 * places the prompt and name tag. Show and Hide scale the parts with DOTween. Right-to-left text
 * skips typing and appears whole.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;
using DG.Tweening;
using yaga.code.game.utils;
using yaga.code.game.enums;
using System.Linq;
using TMPro;
using yaga.code.game.music;

namespace yaga.code.game.ui
{
    public class SpeechBubble : MonoBehaviour
		{
		public bool Hidden
        {
            get
            {
                return hidden;
            }
        }

        /// <summary>
        /// In word mode textProgress counts words, not characters, so there the revealed character
        /// count in lastFrameTextLength ends the animation. Right-to-left text, which is never
        /// typed, always counts as finished.
        /// </summary>
        public bool FinishedAnimation
        {
            get
            {
                return LocalizedStrings.IsRTL() || textProgress >= text.Length || lastFrameTextLength >= text.Length;
            }
        }

        /// <summary>
        /// Update clamps progress to the text length, or to the last word, so any text under 1000
        /// characters (or words) is fully shown on the next Update.
        /// </summary>
        public void ForceFinishSentence()
        {
            //stop waiting after a punctuation
            pauseTimer = -1f;
            //increase progress far enough to finish the current sentence (next character has higher index than sentence length)
            textProgress += 1000;
        }

        [Header("Content")]
        [Multiline] private string text = "insert text here";

        [Header("Positioning")]
        public GameObject WorldTarget;
        public Vector3 BubbleOffset;

        public bool JumpOverWords;
        public float TextSpeed = 1.0f;
        public float PunctuationPauseTime = 0.6f;
        public float CommaPauseTime = 0.3f;

        [Header("Layout")]
        public int MaxWidth = 300;
        public bool HideOnStart;
        public GameObject Prompt;
        public bool Flipped;
        public bool StaticPosition;

		public GameObject NameTag;
		public Sprite NameTagRedBackground;
		public Sprite NameTagCyanBackground;

		public float Scale = 0.013f;
		private RectTransform canvasTransform;
        private RectTransform bubbleTail;
        private RectTransform bubbleTailImage;
        private RectTransform bubbleRoot;

        private TextMeshProUGUI bubbleText;
        RectTransform bubbleTextTransform;
        VerticalLayoutGroup bubbleRootVLG;
        VerticalLayoutGroup bubbleFrameVLG;

        private CanvasGroup canvasGroup;
        private Text nameTagText;

        /// <summary>
        /// A float, so fractional progress carries over from frame to frame.
        /// </summary>
        private float textProgress = 0.0f;
        /// <summary>
        /// Plain-text characters shown last frame; Update checks only the characters after this for
        /// punctuation.
        /// </summary>
        private int lastFrameTextLength = 0;

        /// <summary>
        /// Seconds of UI time left before typing resumes; zero or below means typing continues.
        /// </summary>
        float pauseTimer = 0;


        private List<MarkupTag> tags;

        private bool hidden;
        public float CurrentParentOrientation;

        public float SetText(string newText)
        {
            // A null text returns -1 and leaves the current text in place.
            if (newText == null)
            {
                return -1;
            }
            ResetState(); //just as a safeguard

            text = newText;

            RemoveTags();

            // The stripped text is assigned before measuring, so preferredWidth counts only
            // visible characters.
            bubbleText.text = text;
            float preferedTextSize = bubbleText.preferredWidth;

            // The text column is capped at MaxWidth - 60, and the return value adds the 60 back.
            // With MaxWidth 300 and Scale 0.013, a 180-wide text gets a 180 column and returns 240
            // * 0.013 = 3.12. A 400-wide text is capped to 240 and returns 300 * 0.013 = 3.9.
            bool canFit = preferedTextSize <= (MaxWidth - 60);

            //This is a workaround for a Unity bug that prevents the fDone to RTL alignment to work as intended 
            if (!LocalizedStrings.IsRTL())
            {
                // Left-to-right text is cleared so Update can type it in from nothing;
                // right-to-left text keeps the full string set above.
                bubbleText.text = string.Empty;
                bubbleText.alignment = TextAlignmentOptions.TopLeft;
            }
            else
            {
                bubbleText.alignment = TextAlignmentOptions.TopRight;
            }
            // The frame gets the same width as the text, and the prompt and name tag are later
            // placed from the frame's size.
            bubbleText.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, canFit ? preferedTextSize : MaxWidth - 60);
            (bubbleFrameVLG.transform as RectTransform).SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, canFit ? preferedTextSize : MaxWidth - 60);

            return 
             Mathf.Min(preferedTextSize + 60, MaxWidth) * Scale;
        }

        private void ResetState()
        {
            // A negative timer lets typing start on the very next Update.
            pauseTimer = -1;
            lastFrameTextLength = 0;
            textProgress = 0;
        }
        /// <summary>
        /// Update reinserts each tag's StartTag and EndTag at its StartIndex and EndIndex within
        /// text, so those indexes are positions in the string this call leaves behind.
        /// </summary>
        private void RemoveTags()
        {
            YagaStrings.RemoveYagaTags(tags, ref text);
        }
        public void Awake()
        {
            GetReferences();

            hidden = false;
            // This applies only in play mode; the zero scale lets a later Show grow the bubble
            // from nothing.
            if (Application.isPlaying && HideOnStart)
            {
                bubbleTail.localScale = Vector3.zero;
                bubbleRoot.localScale = Vector3.zero;

                hidden = true;
            }
        }

        /// <summary>
        /// Expects children canvas/bubble_tail/image and
        /// canvas/bubble_root/bubble_frame/bubble_text, and background/name under NameTag. Runs
        /// from Awake and, outside play mode, on every Update.
        /// </summary>
        private void GetReferences()
        {
            tags = new List<MarkupTag>();
            canvasTransform = transform.Find("canvas") as RectTransform;
            // A zero duration snaps the canvas to Scale at once.
            SetDefaultScale(0);

            bubbleTail = transform.Find("canvas/bubble_tail") as RectTransform;
            bubbleTailImage = transform.Find("canvas/bubble_tail/image") as RectTransform;
            bubbleRoot = transform.Find("canvas/bubble_root") as RectTransform;
            bubbleRootVLG = bubbleRoot.gameObject.GetComponent<VerticalLayoutGroup>();
            bubbleFrameVLG = bubbleRootVLG.transform.Find("bubble_frame").GetComponent<VerticalLayoutGroup>();

            bubbleText = transform.Find("canvas/bubble_root/bubble_frame/bubble_text").gameObject.GetComponent<TextMeshProUGUI>();
            bubbleTextTransform = transform.Find("canvas/bubble_root/bubble_frame/bubble_text") as RectTransform;

            nameTagText = NameTag.transform.Find("background/name").GetComponent<Text>();

            canvasGroup = canvasTransform.GetComponent<CanvasGroup>();
            // Update writes the alpha every frame, so a CanvasGroup is added when the canvas has
            // none.
            if (canvasGroup == null)
            {
                canvasGroup = canvasTransform.gameObject.AddComponent<CanvasGroup>();

            }
        }

        #region animations
        public void SetDefaultScale(float duration)
        {
            SetCanvasScale(Scale, duration);
        }

        public void SetScale(float scale, float duration)
        {
            SetCanvasScale(scale, duration);
        }

        private void SetCanvasScale(float scale, float duration)
        {
            StartCoroutine(CanvasScaleRoutine(scale, duration));
        }

        /// <summary>
        /// Eases from the starting scale to targetScale along a smoothstep curve over duration
        /// seconds of UI time, then always sets targetScale exactly. A duration of 0 or less skips
        /// the loop and snaps.
        /// </summary>
        private IEnumerator CanvasScaleRoutine(float targetScale, float duration)
        {
            float t = 0;
            float currentScale = canvasTransform.localScale.x;
            while (t < duration)
            {
                float tt = YagaMath.LerpSmoothstep(t / duration);
                float newScale = Mathf.Lerp(currentScale, targetScale, tt);
                canvasTransform.localScale = newScale * Vector3.one;
                t += YagaTime.GetElapsedUITime();
                if (t > duration)
                {
                    break;
                }

                yield return null;
            }

            canvasTransform.localScale = targetScale * Vector3.one;
        }

        #endregion

        private void Update()
        {
            if (!Application.isPlaying)
            {
                GetReferences();
            }

            // With no target the bubble follows its own object, so it stays where it is.
            if (WorldTarget == null)
            {
                WorldTarget = gameObject;
            }
            transform.position = WorldTarget.transform.position;
            canvasTransform.localPosition = BubbleOffset;
            bubbleTail.transform.localPosition = new Vector3(90, 9, 0);
            bubbleTailImage.transform.localScale = Vector3.one;


            bubbleRoot.pivot = Vector2.zero;


             // A non-zero orientation, such as -1, becomes the text's x scale unless
             // StaticPosition is set; 0 leaves the scale unchanged.
             if (!StaticPosition && CurrentParentOrientation != 0) 
               bubbleTextTransform.localScale = new Vector2(CurrentParentOrientation, bubbleTextTransform.localScale.y);


            // //set alpha to 0 for an invisible speech bubble
            canvasGroup.alpha = string.IsNullOrEmpty(text) ? 0 : 1;

            if (!LocalizedStrings.IsRTL())
            {
                //Handle the typing animation  for LTR language, it's ignored entirely when using an RTL language
                //It's currently applying the text animations for languages that only require the typing animation, such as Chinese and Japanese
                if (pauseTimer > 0)
                {
                    pauseTimer -= YagaTime.GetElapsedUITime();
                }
                else//pauseTimer <= 0
                {
                    // TextSpeed counts characters per second, or words with JumpOverWords. At 20
                    // and a 0.05 s frame, progress rises by 1.
                    textProgress += TextSpeed * YagaTime.GetElapsedUITime();

                    int currentProgressWithoutTags;
                    if (JumpOverWords)
                    {
                        // Here textProgress counts words. For example, "Hi there you" at progress
                        // 1.3 gives idx 1 and 2 + 5 + 1 = 8 characters, "Hi there". Clamping to
                        // the last word keeps the sum within the text.
                        var words = text.Split(' ');
                        var idx = (int)textProgress;
                        idx = Mathf.Min(idx, words.Length - 1);

                        // Position just past word idx: the lengths of all words up to it plus one
                        // separator before each.
                        currentProgressWithoutTags = words.Take(idx + 1).Sum(w => w.Length) + idx;
                    }
                    else
                    {
                        currentProgressWithoutTags = Mathf.Min((int)textProgress, text.Length);
                    }

                    // Only characters revealed since the last frame are checked, so each mark
                    // triggers its pause once. A comma checked afterwards replaces the longer
                    // pause, even when other marks arrived in the same frame.
                    if (currentProgressWithoutTags > 0)
                    {
                        string newChars = text.Substring(lastFrameTextLength, currentProgressWithoutTags - lastFrameTextLength);
                        foreach (var mark in Strings.PunctuationMarks.Values)
                        {
                            if (newChars.Contains(mark))
                            {
                                pauseTimer = PunctuationPauseTime;
                                break;
                            }
                        }
                        if (newChars.Contains(Strings.PunctuationMarks.Comma))
                        {
                            pauseTimer = CommaPauseTime;
                        }
                    }

                    var tempText = text;
                    // Running length of the tags inserted so far, added to later indexes; these
                    // offsets hold when tags are listed in text order.
                    int tagDog = 0;
                    foreach (MarkupTag tag in tags)
                    {
                        if (tag.StartIndex < currentProgressWithoutTags)
                        {
                            tempText = tempText.Insert(tag.StartIndex + tagDog, tag.StartTag);
                            tagDog += tag.StartTag.Length;

                            // A tag still open at the current progress is closed there, so the
                            // partial string stays balanced. For example, "Hello world" with <b>
                            // from 6 to 11 at progress 8 gives "Hello <b>wo</b>rld", cut to its
                            // first 8 + 7 = 15 characters: "Hello <b>wo</b>".
                            if (tag.EndIndex > currentProgressWithoutTags)
                            {
                                tempText = tempText.Insert(currentProgressWithoutTags + tagDog, tag.EndTag);
                            }
                            else
                            {
                                tempText = tempText.Insert(tag.EndIndex + tagDog, tag.EndTag);
                            }
                            tagDog += tag.EndTag.Length;
                        }
                    }

                    if (bubbleText)
                    {
                        bubbleText.text = tempText.Substring(0, currentProgressWithoutTags + tagDog);
                    }
                    lastFrameTextLength = currentProgressWithoutTags;
                }
            }

            // The root's width is reset to MaxWidth each frame; the frame inside keeps the width
            // SetText gave it.
            bubbleRoot.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, MaxWidth);
            UpdatePromptPosition();
            UpdateNameTagPosition();
        }

        /// <summary>
        /// Prompt is optional and sits at an x equal to the frame's width. NameTag has no null
        /// check, so it must be assigned.
        /// </summary>
        void UpdatePromptPosition()
        {
            if (Prompt == null)
                return;
            var titleTransform = bubbleFrameVLG.transform as RectTransform;
            var size = titleTransform.sizeDelta;

            Prompt.transform.localPosition = new Vector3(size.x, -30f, 0);
        }

        void UpdateNameTagPosition()
        {
            var titleTransform = (bubbleFrameVLG.transform as RectTransform);
            var size = titleTransform.sizeDelta;
            NameTag.transform.localPosition = new Vector3(size.x / 2 + 10f, size.y, 0);
        }

        /// <summary>
        /// Shows at once and passes time to Hide as a delay, so the shrink starts time seconds
        /// later. Hidden becomes true and the close sound plays immediately, not after the delay.
        /// </summary>
        public void ShowLimited(float time,bool hasTail=true,string name="")
        {
            Show(true, string.Empty , false);
            Hide(false, time);
        }

        /// <summary>
        /// fromzero snaps every part to zero first so the elastic grow starts from nothing;
        /// otherwise the parts grow from their current scale. EnableNameTag switches the name tag
        /// off whatever name is passed.
        /// </summary>
        public void Show(bool hasTail = true, string name = "", bool fromzero = false)
        {
            EnableNameTag(name);
            bubbleTail.gameObject.SetActive(hasTail);
            YagaEventsHelper.PostUISoundEvent(UISfx.SpeechBubbleOpen);
            var time = 0.5f;
            if (fromzero)
            {
                bubbleRoot.localScale = Vector3.zero;
                bubbleTail.localScale = Vector3.zero;
                NameTag.transform.localScale = Vector3.zero;
                if (Prompt)
                    Prompt.transform.localScale = Vector3.zero;

            }

            EaseGO(bubbleRoot.gameObject, time, 1f, 0.1f, Ease.OutElastic);
            EaseGO(bubbleTail.gameObject, time, 1f, 0.1f, Ease.OutElastic);
            EaseGO(NameTag, time, 1f, 0.1f, Ease.OutElastic);

            if (Prompt)
                EaseGO(Prompt, time, 1f, 0.1f, Ease.OutElastic);

            hidden = false;
        }

        private void EaseGO(GameObject go, float time, float targetScale, float overshoot, Ease ease, float delay = 0)
        {
            Tweener tween = go.transform.DOScale(targetScale, time);
            tween.easeOvershootOrAmplitude = overshoot;
            tween.SetEase(ease);
            
            //must set delay after construction call
            tween.SetDelay(delay);
        }

        public void Hide(bool fast = false,float delay=0)
        {
            YagaEventsHelper.PostUISoundEvent(UISfx.SpeechBubbleClose);
            var time = 0.5f;
            // fast snaps every part to zero at once; the shrink tweens then start after delay.
            if (fast)
            {
                bubbleRoot.localScale = Vector3.zero;
                bubbleTail.localScale = Vector3.zero;
                NameTag.transform.localScale = Vector3.zero;
                if (Prompt)
                    Prompt.transform.localScale = Vector3.zero;
            }

            EaseGO(bubbleRoot.gameObject, time, 0f, 0f, Ease.InExpo, delay);
            EaseGO(bubbleTail.gameObject, time, 0f, 0f, Ease.InExpo, delay);
            EaseGO(NameTag, time, 0f, 0f, Ease.InExpo, delay);
            if (Prompt)
                EaseGO(Prompt, time, 0f, 0f, Ease.InExpo, delay);
            hidden = true;
        }

        private void EnableNameTag(string actorId)
        {
            NameTag.gameObject.SetActive(false);
        }
    }
}
