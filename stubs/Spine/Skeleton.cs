// Stand-in for the Spine runtime (namespace Spine): a skeleton instance. Its bones keep their setup position
// and scale as plain values; its skin and the attachment of each slot are held by name and checked against
// the data, as Spine checks them (an unknown skin, slot or attachment throws).
using System;
using System.Collections.Generic;

namespace Spine
{
    public class Skeleton
    {
        internal readonly SkeletonData data;
        internal readonly Dictionary<string, string> attachments;
        internal string skin;

        public ExposedList<Bone> bones = new ExposedList<Bone>();
        public float r = 1f, g = 1f, b = 1f, a = 1f;
        public bool flipX;

        internal Skeleton(SkeletonData data)
        {
            this.data = data;
            foreach (BoneData boneData in data.bones) bones.Add(new Bone(boneData));
            attachments = new Dictionary<string, string>(data.setupAttachments);
        }

        public SkeletonData Data => data;

        public bool FlipX { get => flipX; set => flipX = value; }

        /// <summary>Sets the skin by name; attachments are then looked up in it first, then in the skin named "default".</summary>
        public void SetSkin(string skinName)
        {
            if (!data.skins.ContainsKey(skinName)) throw new ArgumentException("Skin not found: " + skinName, nameof(skinName));
            skin = skinName;
        }

        /// <summary>Attaches the named attachment to the named slot, or nothing when the name is null.</summary>
        public void SetAttachment(string slotName, string attachmentName)
        {
            if (!attachments.ContainsKey(slotName)) throw new Exception("Slot not found: " + slotName);
            if (attachmentName != null && !InSkin(skin, slotName, attachmentName) && !InSkin("default", slotName, attachmentName))
                throw new Exception("Attachment not found: " + attachmentName + ", for slot: " + slotName);
            attachments[slotName] = attachmentName;
        }

        bool InSkin(string skinName, string slotName, string attachmentName) =>
            skinName != null && data.skins.TryGetValue(skinName, out var entries) && entries.Contains((slotName, attachmentName));
    }

    public class Bone
    {
        public BoneData data;
        public float x, y, scaleX;

        internal Bone(BoneData data)
        {
            this.data = data;
            x = data.x;
            y = data.y;
            scaleX = data.scaleX;
        }
    }
}
