/*
 * Renders one dialogue choice as a frame whose label is rebuilt on every update from stored choice
 * text, hover text and cost. SetText stores these pieces and splits the incoming string at the '↕'
 * marker into visible text and hover text. OnUpdate then composes the label through UpdateLayout
 * once a player controller is known. Select and Deselect swap sprites, text color and thumbnail
 * scale between two fixed looks. Both do nothing while Blocked is set, which lets a caller freeze
 * the frame in whatever look it has.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using yaga.code.engine;
using yaga.code.game.scriptableobjects;
using yaga.code.game.scriptableobjects.datatypes;
using yaga.code.game.utils;
using TMPro;

namespace yaga.code.game.behaviours.dialogue
{
    public class DialogueChoiceFrame : YagaBehaviour
    {
        /// <summary>
        /// Prefix put in front of the label only while the current controller is the keyboard; with
        /// any other controller it is left out.
        /// </summary>
        public string Index;

        [Header("Elements References")]
        public Image Background;

        public Image Thumbnail;
        public Image TailImage;
        public Image CostIcon;
        public TextMeshProUGUI CostText;
        public GameObject CostLabel;
        public Image BackgroundThumbnail;
        public Image ForegroundThumbnail;
        public Image BadLuckIcon;

        [Header("Image References")]
        public Sprite SelectedThumbnailBackgroundImage;

        public Sprite DeselectedThumbnailBackgroundImage;
        public Sprite SelectedThumbnailForegroundImage;
        public Sprite DeselectedThumbnailForegroundImage;
        public Sprite SelectedImage;
        public Sprite DeselectedImage;
        public Sprite TailSelectedImage;
        public Sprite TailDeselectedImage;

        [Space]
        public float MinIconScale = 1.7f;

        public float MaxIconScale = 2f;

        public Color deselectedColor = new Color32(37, 31, 35, 255);
        public Color selectedColor = new Color32(243, 240, 205, 255);

        public TextMeshProUGUI text;
        private string choiceText;
        private string hoverText;
        private string choiceCostText;
        private bool selected = false;
        /// <summary>
        /// When true, hover text is never appended to the label, even while the frame is selected.
        /// </summary>
        public bool DontExpandHoverInPlace = false;
        public string GetHoverText
        {
            get
            {
                return this.hoverText;
            }
        }
        private float scale = 1f;
        private float initialHeight;
        /// <summary>
        /// Raised by SetText so that the next OnUpdate re-reads the background height for the new
        /// text.
        /// </summary>
        private bool resetHeight = true;
        private int initialRightPadding;
        private PlayerController playerController;
        private VerticalLayoutGroup verticalLayoutGroup;

        public string EntryLocId { get; set; }

        public string AvatarId { get { return this.avatarId; } }
        private string avatarId;
        public bool Selected { get { return this.selected; } }

        /// <summary>
        /// While true, Select and Deselect return at once, so the frame keeps the look it had when
        /// it was blocked.
        /// </summary>
        public bool Blocked { get { return this.blocked; } set { this.blocked = value; } }
        private bool blocked;

        public override void GetReferences()
        {
            base.GetReferences();

            // The child named "text" is searched for only when the inspector reference is empty.
            if (this.text == null)
                this.text = this.transform.FindChild("text").GetComponent<TextMeshProUGUI>();
            verticalLayoutGroup = GetComponent<VerticalLayoutGroup>();
            // Needs a VerticalLayoutGroup on the same object, because its right padding is read
            // here.
            initialRightPadding = verticalLayoutGroup.padding.right;
        }


        public override void OnUpdate()
        {
            base.OnUpdate();

            // The label is rebuilt every update, so a controller switch between keyboard and pad
            // changes the Index prefix without any further call.
            UpdateLayout();

            // Calculate initial height
            if (this.resetHeight)
            {
                // The height is read only on the first update after SetText, and resetHeight is
                // then cleared until the next SetText.
                this.initialHeight = (this.Background.transform as RectTransform).rect.height;
                this.resetHeight = false;
            }
        }

        private void UpdateLayout()
        {
            // Until SetText has supplied a controller, there is no way to tell keyboard from pad,
            // so the label is left as it is.
            if (playerController == null)
            {
                return;
            }

            var controller = YagaInput.GetCurrentYagaController(playerController);
            bool current = controller == SupportedController.Keyboard;

            string text = choiceText;
            string hoverText = this.hoverText;

            // A selected frame swaps one exact color tag for another in both pieces of text; text
            // that lacks that tag is unchanged.
            if (selected)
            {
                text = text.Replace("<color=#364c73ff>", "<color=#66CFFFFF>");
                hoverText = hoverText.Replace("<color=#364c73ff>", "<color=#66CFFFFF>");
            }

            // Example: SetText("Ask↕ more") with Index "1" gives "1Ask more" on keyboard while
            // selected, "1Ask" on keyboard while deselected, and "Ask" with a pad while
            // deselected.
            this.text.text = (current ? this.Index : string.Empty) + text + (selected && !DontExpandHoverInPlace? hoverText : string.Empty);

            if (this.CostText != null)
            {
                this.CostText.text = this.choiceCostText;
            }
        }

        public void Select()
        {
            // A second Select is a no-op, as is a Select on a blocked frame or on one whose
            // Background or text reference is missing.
            if (this.selected || blocked || this.Background == null || this.text == null)
                return;

            this.Background.sprite = this.SelectedImage;
            this.text.color = this.selectedColor;
            this.selected = true;

            if (TailImage)
            {
                TailImage.sprite = this.TailSelectedImage;
            }

            if (BackgroundThumbnail)
            {
                BackgroundThumbnail.sprite = this.SelectedThumbnailBackgroundImage;
                // Selecting grows both thumbnails to MaxIconScale; Deselect shrinks them back to
                // MinIconScale.
                BackgroundThumbnail.rectTransform.localScale = Vector2.one* MaxIconScale;
            }
            if (ForegroundThumbnail)
            {
                ForegroundThumbnail.sprite = this.SelectedThumbnailForegroundImage;
                ForegroundThumbnail.rectTransform.localScale = Vector2.one * MaxIconScale;
            }
        }

        public void Deselect()
        {
            // This guard mirrors Select's guard, so Deselect only acts on a frame that is selected
            // and not blocked.
            if (!this.selected || blocked || this.Background == null || this.text == null)
                return;

            this.Background.sprite = this.DeselectedImage;
            this.text.color = this.deselectedColor;
            this.selected = false;

            if (TailImage)
            {
                TailImage.sprite = this.TailDeselectedImage;
            }

            if (BackgroundThumbnail)
            {
                BackgroundThumbnail.sprite = this.DeselectedThumbnailBackgroundImage;
                BackgroundThumbnail.rectTransform.localScale = Vector2.one * MinIconScale;
            }
            if (ForegroundThumbnail)
            {
                ForegroundThumbnail.sprite = this.DeselectedThumbnailForegroundImage;
                ForegroundThumbnail.rectTransform.localScale = Vector2.one * MinIconScale;
            }
        }

        public void EnableThumbnailsImages(bool shouldEnable)
        {
            if (Thumbnail)
            {
                Thumbnail.enabled = shouldEnable;
            }
            if (BackgroundThumbnail)
            {
                this.BackgroundThumbnail.enabled = shouldEnable;
            }
            if (ForegroundThumbnail)
            {
                this.ForegroundThumbnail.enabled = shouldEnable;
            }
        }

        public void EnableCostIconImages(bool shouldEnable)
        {
            if (CostLabel)
            {
                // The cost label is turned on or off as a whole object, so its icon and text
                // appear together.
                CostLabel.SetActive(shouldEnable);
            }
        }

        internal void SetupBadLuckCost(int badLuckCost)
        {
            if (BadLuckIcon)
            {
                BadLuckIcon.enabled = false;
            }
        }

        /// <summary>
        /// Each call replaces every stored piece and clears the hover text, so a second call
        /// without a cost removes the cost shown by the first.
        /// </summary>
        public void SetText(string choiceText, PlayerController playerController, string avatarId, string cost)
        {
            this.choiceText = choiceText;
            this.choiceCostText = cost;
            this.hoverText = string.Empty;
            this.playerController = playerController;
            this.avatarId = avatarId;

            // Example: "Go↕ north" splits into "Go" and " north"; the marker itself is dropped.
            // Only the first marker splits the text, so any later marker stays in the hover text.
            var splitterIndex = choiceText.IndexOf('↕');
            if (splitterIndex >= 0)
            {
                this.choiceText = choiceText.Substring(0, splitterIndex);
                this.hoverText = choiceText.Substring(splitterIndex + 1);
            }

            this.resetHeight = true;
        }
    }
}
