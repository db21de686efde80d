// Stand-in for the Pixel Crushers Dialogue System's standard dialogue UI: StandardDialogueUI (the UI that the
// conversation controller drives), its subtitle panels, the bark UI and the typewriter effect. Rendering is not done:
// a panel holds the text that it shows, and the typewriter counts the characters that it has revealed over time.
using System;
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
    public class StandardDialogueUI : MonoBehaviour
    {
        public StandardUIDialogueControls conversationUIElements = new StandardUIDialogueControls();

        internal ConversationController controller;
        internal Response[] shownResponses;

        public bool IsOpen { get; private set; }

        public virtual void Awake() { }

        public virtual void Update() { }

        /// <summary>Opens the main panel, which wakes what it holds on first use.</summary>
        public virtual void Open()
        {
            IsOpen = true;
            if (conversationUIElements.mainPanel != null) conversationUIElements.mainPanel.SetActive(true);
        }

        public virtual void Close()
        {
            IsOpen = false;
            if (conversationUIElements.mainPanel != null) conversationUIElements.mainPanel.SetActive(false);
        }

        /// <summary>Shows the subtitle on the speaker's panel (the second panel for the player, when there is one), closing the others.</summary>
        public virtual void ShowSubtitle(Subtitle subtitle)
        {
            StandardUISubtitlePanel panel = conversationUIElements.PanelFor(subtitle);
            if (panel == null) return;
            conversationUIElements.standardSubtitleControls.SupercedeOtherPanels(panel);
            panel.ShowSubtitle(subtitle);
            if (!string.IsNullOrEmpty(subtitle.formattedText.text)) ShowContinueButton(subtitle);
        }

        public virtual void HideSubtitle(Subtitle subtitle)
        {
            StandardUISubtitlePanel panel = conversationUIElements.PanelFor(subtitle);
            if (panel != null && panel.isOpen) panel.HideSubtitle(subtitle);
            HideContinueButton(subtitle);
        }

        public virtual void ShowResponses(Subtitle subtitle, Response[] responses, float timeout) => shownResponses = responses;

        public virtual void HideResponses() => shownResponses = null;

        public virtual void ShowContinueButton(Subtitle subtitle) { }

        public virtual void HideContinueButton(Subtitle subtitle) { }

        /// <summary>A response was clicked: the conversation follows it.</summary>
        public virtual void OnClick(object data)
        {
            if (data is Response response && controller != null) controller.OnResponseClicked(response);
        }

        /// <summary>The continue button was pressed: the current subtitle ends.</summary>
        public virtual void OnContinue()
        {
            if (controller != null) controller.OnContinue();
        }
    }

    [Serializable]
    public class StandardUIDialogueControls
    {
        /// <summary>The panel that holds the conversation's UI: shown while the UI is open.</summary>
        public GameObject mainPanel;
        public StandardUISubtitlePanel[] subtitlePanels = new StandardUISubtitlePanel[0];

        [NonSerialized] StandardUISubtitleControls subtitleControls;

        public StandardUISubtitleControls standardSubtitleControls => subtitleControls ?? (subtitleControls = new StandardUISubtitleControls(this));

        internal StandardUISubtitlePanel PanelFor(Subtitle subtitle)
        {
            if (subtitlePanels == null || subtitlePanels.Length == 0) return null;
            return subtitle.speakerInfo.isPlayer && subtitlePanels.Length > 1 ? subtitlePanels[1] : subtitlePanels[0];
        }
    }

    public class StandardUISubtitleControls
    {
        readonly StandardUIDialogueControls controls;

        internal StandardUISubtitleControls(StandardUIDialogueControls controls) { this.controls = controls; }

        /// <summary>Closes every open panel but the given one (all of them for null).</summary>
        public void SupercedeOtherPanels(StandardUISubtitlePanel newPanel)
        {
            foreach (StandardUISubtitlePanel panel in controls.subtitlePanels)
                if (panel != null && panel != newPanel && panel.isOpen) panel.Close();
        }
    }

    /// <summary>A panel opens by activating its GameObject and closes by deactivating it.</summary>
    public class StandardUISubtitlePanel : MonoBehaviour
    {
        public UITextField portraitName = new UITextField();
        public UITextField subtitleText = new UITextField();

        public bool isOpen { get; private set; }

        public virtual void ShowSubtitle(Subtitle subtitle)
        {
            Open();
            portraitName.text = subtitle.speakerInfo.Name;
            subtitleText.text = subtitle.formattedText.text;
            AbstractTypewriterEffect typewriter = GetComponentInChildren<AbstractTypewriterEffect>();
            if (typewriter != null && typewriter.enabled) typewriter.StartTyping(subtitle.formattedText.text);
        }

        public virtual void HideSubtitle(Subtitle subtitle) => Close();

        internal void Open()
        {
            isOpen = true;
            gameObject.SetActive(true);
        }

        internal void Close()
        {
            isOpen = false;
            gameObject.SetActive(false);
        }
    }

    /// <summary>A text of the UI: it holds the text that it shows, on its TextMeshPro text when it has one.</summary>
    [Serializable]
    public class UITextField
    {
        [SerializeField] string m_text = "";
        public TMPro.TextMeshProUGUI textMeshProUGUI;

        public string text
        {
            get => m_text;
            set
            {
                m_text = value ?? "";
                if (textMeshProUGUI != null) textMeshProUGUI.text = m_text;
            }
        }
    }

    public class StandardBarkUI : MonoBehaviour
    {
        public UITextField barkText = new UITextField();

        public bool isPlaying { get; private set; }

        public virtual void Bark(Subtitle subtitle)
        {
            barkText.text = subtitle.formattedText.text;
            isPlaying = true;
        }

        public virtual void Hide() => isPlaying = false;
    }

    /// <summary>Reveals a text at charactersPerSecond in real time; it plays until all characters are shown or it is stopped.</summary>
    public abstract class AbstractTypewriterEffect : MonoBehaviour
    {
        public float charactersPerSecond = 50f;

        string typedText = "";
        float elapsed;

        public bool isPlaying { get; private set; }

        public virtual void StartTyping(string text)
        {
            typedText = text ?? "";
            elapsed = 0f;
            isPlaying = typedText.Length > 0;
        }

        public virtual void Stop() => isPlaying = false;

        void Update()
        {
            if (!isPlaying) return;
            elapsed += Time.unscaledDeltaTime;
            if (elapsed * charactersPerSecond >= typedText.Length) isPlaying = false;
        }
    }

    public class TextMeshProTypewriterEffect : AbstractTypewriterEffect { }
}
