using System.Collections.Generic;
using UnityEngine;
using yaga.code.game.items;
using yaga.code.game.user_data;
using IvanAnimation = yaga.code.game.Strings.IvanAnimation;

namespace yaga.code.game.behaviours
{
    /// <summary>
    /// The sprites that the hero's equipment slots show: the hammer (hidden while thrown), the tool
    /// in the front hand, and the magic item at the hip and in hand. A slot with no sprite shows
    /// nothing, or the bare old hand in place of a tool.
    /// </summary>
    public class EquipmentUtility : MonoBehaviour
    {
        private Dictionary<string, Sprite> shown;
        private Sprite hammer;
        private Sprite oldHand;

        public IReadOnlyDictionary<string, Sprite> Shown => shown;

        public void CheckInitialize()
        {
            if (shown == null)
            {
                shown = new Dictionary<string, Sprite>();
            }
        }

        public void SetHammerGraphics(Weapon weapon)
        {
            hammer = weapon != null ? weapon.SpineSprite : null;
            Show(IvanAnimation.HammerSlotName, hammer);
        }

        public void SetHammerVisibility(bool isActive)
        {
            Show(IvanAnimation.HammerSlotName, isActive ? hammer : null);
        }

        public void SetToolGraphics(Weapon tool)
        {
            Show(IvanAnimation.ToolSlotName, tool != null ? tool.SpineSprite : oldHand);
        }

        /// <summary>
        /// The bare forearm stands in the empty tool slot while the old hand is visible.
        /// </summary>
        public void SetOldHandVisibility(bool visible)
        {
            oldHand = visible ? Resources.Load<Sprite>(IvanAnimation.ToolArmAttachment) : null;
        }

        public void SetMagicGraphics(Item item)
        {
            Show(IvanAnimation.MagicItemSlotName, item != null ? item.SpineSprite : null);
        }

        public void SetMagicItemInHandGraphics(Item item)
        {
            Show(IvanAnimation.MagicItemInHandSlot, item != null ? item.SpineSprite : null);
        }

        private void Show(string slot, Sprite sprite)
        {
            CheckInitialize();
            shown[slot] = sprite;
        }
    }
}
