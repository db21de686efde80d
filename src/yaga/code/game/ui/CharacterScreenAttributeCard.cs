/*
 * Holds the avatar image and the two TextMeshPro labels of one attribute card on the character
 * screen.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace yaga.code.game.ui
{
    public class CharacterScreenAttributeCard : MonoBehaviour
    {
        public Image Avatar;
        public TextMeshProUGUI TextValue;
        public TextMeshProUGUI AttributeValue;
    }
}
