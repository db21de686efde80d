// Stand-in for FMOD Studio and its Unity integration (FMOD, FMOD.Studio, FMODUnity): no sound. The
// banks are one file, data/fmod/events.json, that lists the events with their length in seconds
// ({ "event:/path": 1.5 }; 0 plays until stopped); an event not listed is not found, as with a bank
// that lacks it. Instances keep their state (playing, stopped, released) on the unscaled clock, and
// each start and stop is written to the log ("fmod: start event:/path").
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace FMOD
{
    public enum RESULT { OK, ERR_INVALID_HANDLE }
}

namespace FMOD.Studio
{
    public enum STOP_MODE { ALLOWFADEOUT, IMMEDIATE }

    public enum PLAYBACK_STATE { PLAYING, STOPPED }

    /// <summary>A handle to an event instance; copies share the instance, as FMOD's handles do.</summary>
    public struct EventInstance
    {
        internal Playback handle;

        public bool isValid() => handle != null && !(handle.released && !handle.Playing);

        public RESULT start()
        {
            if (!isValid()) return RESULT.ERR_INVALID_HANDLE;
            handle.Start();
            return RESULT.OK;
        }

        public RESULT stop(STOP_MODE mode)
        {
            if (!isValid()) return RESULT.ERR_INVALID_HANDLE;
            handle.Stop();
            return RESULT.OK;
        }

        public RESULT setPaused(bool paused)
        {
            if (!isValid()) return RESULT.ERR_INVALID_HANDLE;
            handle.SetPaused(paused);
            return RESULT.OK;
        }

        public RESULT getPlaybackState(out PLAYBACK_STATE state)
        {
            state = isValid() && handle.Playing ? PLAYBACK_STATE.PLAYING : PLAYBACK_STATE.STOPPED;
            return isValid() ? RESULT.OK : RESULT.ERR_INVALID_HANDLE;
        }

        /// <summary>Frees the instance once it has stopped.</summary>
        public RESULT release()
        {
            if (!isValid()) return RESULT.ERR_INVALID_HANDLE;
            handle.released = true;
            return RESULT.OK;
        }

        public void clearHandle() => handle = null;
    }

    /// <summary>One instance of an event: it plays from start until stopped or until its length has run.</summary>
    internal sealed class Playback
    {
        readonly string path;
        readonly float length;
        bool started, stopped, paused;
        float played, resumedAt;
        internal bool released;

        internal Playback(string path, float length)
        {
            this.path = path;
            this.length = length;
        }

        float Elapsed => played + (paused ? 0f : Time.unscaledTime - resumedAt);

        internal bool Playing => started && !stopped && (length <= 0f || Elapsed < length);

        internal void Start()
        {
            started = true;
            stopped = false;
            played = 0f;
            resumedAt = Time.unscaledTime;
            Debug.Log("fmod: start " + path);
        }

        internal void Stop()
        {
            if (!Playing) return;
            stopped = true;
            Debug.Log("fmod: stop " + path);
        }

        internal void SetPaused(bool value)
        {
            if (paused == value) return;
            if (value) played = Elapsed;
            else resumedAt = Time.unscaledTime;
            paused = value;
        }
    }
}

namespace FMODUnity
{
    using FMOD.Studio;

    /// <summary>Marks a string field that holds an event path.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class EventRefAttribute : PropertyAttribute { }

    public class EventNotFoundException : Exception
    {
        public EventNotFoundException(string path) : base("FMOD Studio event not found '" + path + "'") { }
    }

    public static class RuntimeManager
    {
        static Dictionary<string, float> events;

        public static EventInstance CreateInstance(string path)
        {
            if (events == null)
            {
                string file = Path.Combine(Assets.DataRoot, "fmod", "events.json");
                events = File.Exists(file) ? JsonConvert.DeserializeObject<Dictionary<string, float>>(File.ReadAllText(file)) : new Dictionary<string, float>();
            }
            if (path == null || !events.TryGetValue(path, out float length)) throw new EventNotFoundException(path);
            return new EventInstance { handle = new Playback(path, length) };
        }
    }
}
