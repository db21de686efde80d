// Stand-in for TextMeshPro (TMPro): the UI text holds its text, colour and alignment, and measures its preferred
// width plainly from the text's length; nothing is drawn.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions { TopLeft, TopRight }

    public abstract class TMP_Text : Graphic
    {
        [SerializeField] string m_text = "";
        [SerializeField] float m_fontSize = 36f;
        [SerializeField] TextAlignmentOptions m_textAlignment = TextAlignmentOptions.TopLeft;

        public virtual string text { get => m_text; set => m_text = value ?? ""; }
        public TextAlignmentOptions alignment { get => m_textAlignment; set => m_textAlignment = value; }

        /// <summary>The longest line's width, each character taken as half the font size wide.</summary>
        public float preferredWidth => m_text.Split('\n').Max(line => line.Length) * m_fontSize * 0.5f;
    }

    public class TextMeshProUGUI : TMP_Text { }
}
