using Spine;
using Spine.Unity;
using UnityEngine;
using yaga.code.game.items;
using yaga.code.game.user_data;
using IvanAnimation = yaga.code.game.Strings.IvanAnimation;

namespace yaga.code.game.behaviours
{
    /// <summary>
    /// Shows the hero's equipment on the slots of the skeleton it plays (or, on a menu avatar,
    /// the skeleton below it): the hammer, the tool or the bare old hand, and the magic item at
    /// the hip and in hand. Each piece is the attachment named after its sprite; an empty slot
    /// takes its "missing" attachment.
    /// </summary>
    public class EquipmentUtility : MonoBehaviour
    {
        private SkeletonAnimation skeletonAnimation;
        private string hammerAttachment = IvanAnimation.MissingHammerAttachment;
        private bool oldHandVisible;

        public void CheckInitialize()
        {
            AnimationPlayback playback = GetComponent<AnimationPlayback>();
            skeletonAnimation = playback != null && playback.CurrentSkeleton != null ? playback.CurrentSkeleton : GetComponentInChildren<SkeletonAnimation>();
        }

        public void SetHammerGraphics(Weapon hammer)
        {
            hammerAttachment = hammer != null ? hammer.SpineSprite.name : IvanAnimation.MissingHammerAttachment;
            SetAttachment(IvanAnimation.HammerSlotName, hammerAttachment);
        }

        public void SetHammerVisibility(bool isActive)
        {
            SetAttachment(IvanAnimation.HammerSlotName, isActive ? hammerAttachment : IvanAnimation.MissingHammerAttachment);
        }

        /// <summary>
        /// Without a tool the front hand shows the bare forearm while the old hand is visible.
        /// </summary>
        public void SetToolGraphics(Weapon tool)
        {
            string attachment = tool != null ? tool.SpineSprite.name
                : oldHandVisible ? IvanAnimation.ToolArmAttachment : IvanAnimation.MissingToolAttachment;
            SetAttachment(IvanAnimation.ToolSlotName, attachment);
        }

        public void SetOldHandVisibility(bool visible)
        {
            oldHandVisible = visible;
        }

        public void SetMagicGraphics(Item item)
        {
            SetAttachment(IvanAnimation.MagicItemSlotName, item != null ? item.SpineSprite.name : IvanAnimation.MissingMagicItemAttachment);
        }

        public void SetMagicItemInHandGraphics(Item item)
        {
            SetAttachment(IvanAnimation.MagicItemInHandSlot, item != null ? item.SpineSprite.name : IvanAnimation.MissingMagicItemAttachment);
        }

        private void SetAttachment(string slot, string attachment)
        {
            CheckInitialize();
            Skeleton skeleton = skeletonAnimation != null ? skeletonAnimation.skeleton : null;
            if (skeleton != null)
            {
                skeleton.SetAttachment(slot, attachment);
            }
        }
    }
}
