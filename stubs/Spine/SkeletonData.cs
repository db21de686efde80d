// Stand-in for the Spine runtime (namespace Spine): a skeleton's data as the game reads it, built from a
// SkeletonDataAsset: animations by name with their duration and their events, bones with their setup
// position and scale, slots with their setup attachment, skins holding attachment names by slot.
using System;
using System.Collections.Generic;

namespace Spine
{
    /// <summary>A list whose array and count the callers read directly.</summary>
    public class ExposedList<T>
    {
        public T[] Items = new T[0];
        public int Count;

        internal void Add(T item)
        {
            if (Count == Items.Length) Array.Resize(ref Items, Math.Max(4, Count * 2));
            Items[Count++] = item;
        }

        public T Find(Predicate<T> match)
        {
            for (int i = 0; i < Count; i++)
                if (match(Items[i])) return Items[i];
            return default;
        }
    }

    public class SkeletonData
    {
        internal readonly ExposedList<Animation> animations = new ExposedList<Animation>();
        internal readonly List<BoneData> bones = new List<BoneData>();
        internal readonly Dictionary<string, string> setupAttachments = new Dictionary<string, string>();
        internal readonly Dictionary<string, HashSet<(string slot, string attachment)>> skins = new Dictionary<string, HashSet<(string, string)>>();

        public ExposedList<Animation> Animations => animations;

        /// <summary>The animation with that name, or null.</summary>
        public Animation FindAnimation(string animationName) => animations.Find(a => a.name == animationName);
    }

    public class Animation
    {
        public string name;
        public float duration;
        internal readonly List<Event> events = new List<Event>();

        internal Animation(string name, float duration)
        {
            this.name = name;
            this.duration = duration;
        }

        public string Name => name;
        public float Duration => duration;
    }

    public class EventData
    {
        public string name;

        internal EventData(string name) { this.name = name; }

        public string Name => name;
    }

    /// <summary>An event keyed on an animation's timeline, with its values.</summary>
    public class Event
    {
        public EventData data;
        internal readonly float time;

        internal Event(float time, EventData data, int intValue, float floatValue, string stringValue)
        {
            this.time = time;
            this.data = data;
            Int = intValue;
            Float = floatValue;
            String = stringValue;
        }

        public EventData Data => data;
        public int Int { get; }
        public float Float { get; }
        public string String { get; }
    }

    public class BoneData
    {
        public string name;
        internal float x, y, scaleX;

        internal BoneData(string name) { this.name = name; }
    }
}
