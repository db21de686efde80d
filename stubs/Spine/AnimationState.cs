// Stand-in for the Spine runtime (namespace Spine): AnimationState and TrackEntry, without mixing. An entry
// plays its animation for the duration that the data gives; each update fires the events whose times it
// passed, Complete when the animation reaches its end (each loop, for a looping one), Start when an entry
// becomes current and Interrupt when another replaces it. A queued entry becomes current once the current
// one has played up to the queued entry's delay.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Spine.Event e);

        public event TrackEntryDelegate Start, Interrupt, Complete;
        public event TrackEntryEventDelegate Event;

        readonly SkeletonData data;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        internal AnimationState(SkeletonData data) { this.data = data; }

        public TrackEntry GetCurrent(int trackIndex) => trackIndex < tracks.Count ? tracks[trackIndex] : null;

        /// <summary>Plays the animation on the track now, replacing the current entry and dropping the queued ones.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry(trackIndex, Find(animationName), loop);
            SetCurrent(trackIndex, entry);
            return entry;
        }

        /// <summary>
        /// Queues the animation after the last entry of the track. A delay of 0 or less is counted from the
        /// end of the previous entry's animation (its next loop end, when it loops).
        /// </summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            var entry = new TrackEntry(trackIndex, Find(animationName), loop);
            TrackEntry last = GetCurrent(trackIndex);
            if (last == null)
            {
                entry.delay = delay;
                SetCurrent(trackIndex, entry);
                return entry;
            }
            while (last.next != null) last = last.next;
            last.next = entry;
            if (delay <= 0f)
            {
                float duration = last.Animation.duration;
                if (duration != 0f)
                    delay += last.loop ? duration * (1 + (int)(last.trackTime / duration)) : Math.Max(duration, last.trackTime);
                else delay = last.trackTime;
            }
            entry.delay = delay;
            return entry;
        }

        Animation Find(string animationName) =>
            data.FindAnimation(animationName) ?? throw new ArgumentException("Animation not found: " + animationName, nameof(animationName));

        void SetCurrent(int trackIndex, TrackEntry entry)
        {
            while (tracks.Count <= trackIndex) tracks.Add(null);
            TrackEntry from = tracks[trackIndex];
            tracks[trackIndex] = entry;
            if (from != null) Interrupt?.Invoke(from);
            Start?.Invoke(entry);
        }

        /// <summary>Advances the tracks by deltaTime seconds and fires what the advance passed.</summary>
        internal void Update(float deltaTime)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry current = tracks[i];
                if (current == null) continue;
                float delta = deltaTime;
                if (current.delay > 0f)
                {
                    current.delay -= delta;
                    if (current.delay > 0f) continue;
                    delta = -current.delay;
                    current.delay = 0f;
                }
                TrackEntry next = current.next;
                if (next != null && current.trackLast - next.delay >= 0f)
                {
                    next.trackTime = current.trackLast - next.delay + delta;
                    next.delay = 0f;
                    SetCurrent(i, next);
                    if (tracks[i] != next) continue;
                    current = next;
                }
                else current.trackTime += delta;
                Apply(current);
            }
        }

        void Apply(TrackEntry entry)
        {
            float duration = entry.Animation.duration;
            float time = entry.loop ? (duration > 0f ? entry.trackTime % duration : 0f) : Math.Min(entry.trackTime, duration);
            bool complete = entry.loop
                ? duration == 0f || (entry.trackLast >= 0f && Math.Floor(entry.trackTime / duration) > Math.Floor(entry.trackLast / duration))
                : entry.trackTime >= duration && entry.animationLast < duration;
            // The entry's times move on before its events fire, so a handler that updates the state again
            // (as a new animation does) does not fire them twice.
            float last = entry.animationLast;
            entry.animationLast = time;
            entry.trackLast = entry.trackTime;
            if (complete && entry.loop)
            {
                FireEvents(entry, last, duration);
                if (!IsCurrent(entry)) return;
                Complete?.Invoke(entry);
                FireEvents(entry, -1f, time);
            }
            else
            {
                FireEvents(entry, last, time);
                if (complete && IsCurrent(entry)) Complete?.Invoke(entry);
            }
        }

        void FireEvents(TrackEntry entry, float after, float upTo)
        {
            foreach (Event e in entry.Animation.events)
                if (e.time > after && e.time <= upTo && IsCurrent(entry)) Event?.Invoke(entry, e);
        }

        bool IsCurrent(TrackEntry entry) => GetCurrent(entry.trackIndex) == entry;
    }

    public class TrackEntry
    {
        public bool loop;
        internal readonly int trackIndex;
        internal float trackTime, delay;
        internal float trackLast = -1f, animationLast = -1f;
        internal TrackEntry next;

        internal TrackEntry(int trackIndex, Animation animation, bool loop)
        {
            this.trackIndex = trackIndex;
            Animation = animation;
            this.loop = loop;
        }

        public Animation Animation { get; }

        /// <summary>Seconds this entry has played; setting it moves the animation to that time.</summary>
        public float TrackTime { get => trackTime; set => trackTime = value; }
    }
}
