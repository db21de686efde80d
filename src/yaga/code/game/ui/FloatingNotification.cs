/*
 * A floating notification pops in, drifts upward, fades out and then recycles its GameObject.
 * UpdateForNotifType picks an icon sprite and colors for a notification type. For a reputation
 * change it shows a looked-up personality's portrait and name instead. Start finds the child parts
 * and builds the animation sequence, and the sequence's completion calls TweenCompleted. Update
 * copies the public Text field into the label every frame, so setting Text is how the message is
 * changed.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;
using yaga.code.game.utils;
using UnityEngine.UI;
using yaga.code.game.enums;
using yaga.code.game.scriptableobjects;
using yaga.code.engine;

namespace yaga.code.game.ui
{
    public class FloatingNotification : MonoBehaviour
    {
        public string Text;
        /// <summary>
        /// This is the number of seconds before the fade-in, the pops and the upward drift begin.
        /// The fade-in and pops use SetDelay, while the sequence uses a leading interval.
        /// </summary>
        public float Delay;
        public Color DefaultColor;
        public Color NegativeColor;
        public Image IconImage;
        public Sprite CharmIcon;
        public Sprite ForgeIcon;
        public Sprite ItemActiveIcon;
        public Sprite ItemPasiveIcon;
        public Sprite QuestLogIcon;
        public Sprite WeaponIcon;


        private RectTransform canvas;
        private RectTransform frame;
        private CanvasGroup canvasGroup;
        private TextMeshProUGUI text;
        /// <summary>
        /// UpdateForNotifType stores this, and TweenCompleted reads it when the animation ends.
        /// </summary>
        private NotificationType notifType;

        public void Start()
        {
            canvas = transform.Find("canvas") as RectTransform;
            canvasGroup = canvas.GetComponent<CanvasGroup>();

            frame = transform.Find("canvas/notification_frame") as RectTransform;
            Transform t = transform.Find("canvas/notification_frame/text");

            if (t)
            {
                text = t.gameObject.GetComponent<TextMeshProUGUI>();
            }

            canvasGroup.alpha = 0f;
            canvasGroup.DOFade(1f, 0.5f).SetDelay(Delay);


            // The sequence waits Delay, rises 1.5 world units relative to its current position
            // over 3 s, then fades out over 0.4 s. With a Delay of 1, TweenCompleted runs after
            // 4.4 s.
            Sequence s = DOTween.Sequence();
            s.AppendInterval(Delay);
            s.Append(canvas.DOMoveY(1.5f, 3f).SetRelative().SetEase(Ease.OutExpo));
            s.Append(canvasGroup.DOFade(0f, 0.4f));
            s.OnComplete(TweenCompleted);

            // The frame and the text start at zero scale and overshoot elastically to 1 over 1 s
            // once Delay has passed.
            frame.localScale = Vector2.zero;
            frame.DOScale(1f, 1f).SetEase(Ease.OutElastic, 0.001f).SetDelay(Delay);

            if (text != null)
            {
                text.rectTransform.localScale = Vector2.zero;
                text.rectTransform.DOScale(1f, 1f).SetEase(Ease.OutElastic, 0.001f).SetDelay(Delay);
            }
        }

        public void Update()
        {
            if (text != null)
            {
                // This overwrites the label every frame, so any text set directly on the label is
                // replaced by the Text field.
                text.text = Text;
            }
        }

        public void UpdateForNotifType(NotificationType type, string values)
        {
            notifType = type;
            // The text is found here rather than taken from Start, so this works whether or not
            // Start has run.
            Transform t = transform.Find("canvas/notification_frame/text");
            if (t)
            {
                text = t.gameObject.GetComponent<TextMeshProUGUI>();
            }

            if (text)
            {
                // The colors are reset first, so the red from an earlier negative type does not
                // carry over when this is called again.
                text.color = DefaultColor;
            }

            if (IconImage)
            {
                IconImage.color = Color.white;
            }

            // Reputation and influence types keep the IconImage that was assigned instead of the
            // frame's icon child.
            if (type != NotificationType.BabaYagaInfluence && type != NotificationType.ReputationModified)
            {
                Transform t2 = transform.Find("canvas/notification_frame/icon");
                if (t2)
                {
                    IconImage = t2.gameObject.GetComponent<Image>();
                }
            }

            // Reputation and influence leave this at the passive icon, which is still applied
            // below if IconImage is set.
            Sprite spriteToUse = ItemPasiveIcon;
            switch (type)
            {
                case NotificationType.CharmReceived:
                case NotificationType.CharmLost:
                    spriteToUse = CharmIcon;
                    break;
                case NotificationType.WeaponReceived:
                case NotificationType.WeaponLost:
                    spriteToUse = WeaponIcon;
                    break;
                case NotificationType.ItemActiveReceived:
                case NotificationType.ItemActiveLost:
                    spriteToUse = ItemActiveIcon;
                    break;
                case NotificationType.ItemPasiveReceived:
                case NotificationType.ItemPasiveLost:
                    spriteToUse = ItemPasiveIcon;
                    break;
                case NotificationType.ForgeRelatedItemReceived:
                case NotificationType.ForgeRelatedItemLost:
                    spriteToUse = ForgeIcon;
                    break;
                case NotificationType.QuestLogReceived:
                case NotificationType.QuestLogLost:
                case NotificationType.NewWorldFlag:
                    spriteToUse = QuestLogIcon;
                    break;
                case NotificationType.ReputationModified:
                    // Here values is used as a personality id. Writing Text as well keeps Update
                    // from overwriting the name, and if no personality matches, the avatar and
                    // text stay unchanged.
                    PersonalityData data = Globals.Content.PersonalityLibrary.GetById(values);
                    Image im = transform.Find("canvas/avatar").GetComponent<Image>();
                    if (data)
                    {
                        im.sprite = data.Portrait;
                        text.text = Text = data.GetDisplayName();
                    }
                    break;
                case NotificationType.BabaYagaInfluence:
                    break;
                default:
                    spriteToUse = ItemPasiveIcon;
                    break;
            }

            if (IconImage)
            {
                IconImage.sprite = spriteToUse;
            }

            if (NotificationIsNegative(type))
            {
                if (text)
                {
                    text.color = NegativeColor;
                }

                if (IconImage)
                {
                    IconImage.color = Color.red;
                }
            }
        }

        /// <summary>
        /// A NewWorldFlag notification posts PresentCharmStack when its animation ends, before the
        /// object is recycled.
        /// </summary>
        public void TweenCompleted()
        {
            if (notifType == NotificationType.NewWorldFlag)
            {
                Globals.Instance.Events.PostPersistentEvent(YagaEvents.PresentCharmStack, null);
            }
            gameObject.Recycle();
        }

        /// <summary>
        /// Only the six Lost types count as negative, so NewWorldFlag and ReputationModified keep
        /// the default colors.
        /// </summary>
        public bool NotificationIsNegative(NotificationType notifType)
        {
            return notifType == NotificationType.CharmLost || notifType == NotificationType.WeaponLost ||
                   notifType == NotificationType.ItemActiveLost || notifType == NotificationType.ItemPasiveLost ||
                   notifType == NotificationType.ForgeRelatedItemLost || notifType == NotificationType.QuestLogLost;
        }
    }
}
