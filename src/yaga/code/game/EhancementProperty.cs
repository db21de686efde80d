using TMPro;
using UnityEngine.UI;

namespace yaga.code.game
{
    /// <summary>
    /// A row that describes an ore or enhancement of a weapon: its icon and what it does.
    /// </summary>
    public class EhancementProperty : UnityEngine.MonoBehaviour
    {
        public Image EnhancementThumbnail;
        public TextMeshProUGUI EnhancementDescription;
    }
}
