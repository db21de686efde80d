// Stand-in for spine-unity's SkeletonDataAsset (namespace Spine.Unity): the skeleton's data as an asset read
// from data/ by the engine stand-in's loader, in place of the exported skeleton file:
//   { "$type": "SkeletonDataAsset",
//     "animations": [ { "name": "attack", "duration": 0.8,
//                       "events": [ { "name": "Hurtbox", "time": 0.3, "Int": 1, "Float": 0.5, "String": "" } ] } ],
//     "bones": [ { "name": "projectile_spawn_pos", "x": 0.4, "y": 1.2, "scaleX": 1 } ],
//     "slots": [ { "name": "ivan_hammer", "attachment": "hammer" } ],
//     "skins": [ { "name": "default", "attachments": [ { "slot": "ivan_hammer", "name": "hammer" } ] },
//                { "name": "winter", "attachments": [] } ] }
// Event times are seconds from the animation's start; "attachment" of a slot is its setup attachment (or none).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        [Serializable]
        public class AnimationEntry
        {
            public string name;
            public float duration;
            public List<EventEntry> events = new List<EventEntry>();
        }

        [Serializable]
        public class EventEntry
        {
            public string name;
            public float time;
            public int Int;
            public float Float;
            public string String;
        }

        [Serializable]
        public class BoneEntry
        {
            public string name;
            public float x, y;
            public float scaleX = 1f;
        }

        [Serializable]
        public class SlotEntry
        {
            public string name;
            public string attachment;
        }

        [Serializable]
        public class SkinEntry
        {
            public string name;
            public List<SkinAttachmentEntry> attachments = new List<SkinAttachmentEntry>();
        }

        [Serializable]
        public class SkinAttachmentEntry
        {
            public string slot;
            public string name;
        }

        public List<AnimationEntry> animations = new List<AnimationEntry>();
        public List<BoneEntry> bones = new List<BoneEntry>();
        public List<SlotEntry> slots = new List<SlotEntry>();
        public List<SkinEntry> skins = new List<SkinEntry>();

        SkeletonData skeletonData;

        /// <summary>The skeleton data built from the asset's lists, built once.</summary>
        public SkeletonData GetSkeletonData(bool quiet)
        {
            if (skeletonData != null) return skeletonData;
            var data = new SkeletonData();
            var eventData = new Dictionary<string, EventData>();
            foreach (AnimationEntry a in animations)
            {
                var animation = new Animation(a.name, a.duration);
                foreach (EventEntry e in a.events)
                {
                    if (!eventData.TryGetValue(e.name, out EventData ed)) eventData[e.name] = ed = new EventData(e.name);
                    animation.events.Add(new Event(e.time, ed, e.Int, e.Float, e.String));
                }
                animation.events.Sort((x, y) => x.time.CompareTo(y.time));
                data.animations.Add(animation);
            }
            foreach (BoneEntry b in bones) data.bones.Add(new BoneData(b.name) { x = b.x, y = b.y, scaleX = b.scaleX });
            foreach (SlotEntry s in slots) data.setupAttachments[s.name] = string.IsNullOrEmpty(s.attachment) ? null : s.attachment;
            foreach (SkinEntry skin in skins)
            {
                var entries = new HashSet<(string, string)>();
                foreach (SkinAttachmentEntry entry in skin.attachments) entries.Add((entry.slot, entry.name));
                data.skins[skin.name] = entries;
            }
            return skeletonData = data;
        }
    }
}
