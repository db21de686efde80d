// Stand-in for the Unity engine's player loop. EngineLoop.Frames(n) is the one member that the engine
// does not have: host/ and tests step the frames with it, at a fixed 1/60 s so every run repeats.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        internal static bool inFixedStep;
        public const float FrameSeconds = 1f / 60f;
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime => inFixedStep ? fixedDeltaTime : FrameSeconds * timeScale;
        public static float unscaledDeltaTime => FrameSeconds;
        public static float fixedDeltaTime { get; set; } = FrameSeconds;
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        /// <summary>
        /// This value advances by a fixed 1/60 s each frame, like unscaledTime. In Unity it follows
        /// the wall clock, so here it never counts time spent outside the frames that Frames or
        /// FramesUntil run.
        /// </summary>
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class EngineLoop
    {
        static readonly List<MonoBehaviour> live = new List<MonoBehaviour>();
        static readonly List<Coroutine> running = new List<Coroutine>();
        static readonly List<(Object target, float due)> destroyQueue = new List<(Object, float)>();
        static double fixedAccumulator;

        /// <summary>Hooks for the other stand-ins: physics after each fixed step, tweens after Update.</summary>
        public static event Action FixedStepped;
        public static event Action Updated;

        internal sealed class Invocation
        {
            public readonly string methodName;
            public readonly float due;

            public Invocation(string methodName, float delay)
            {
                this.methodName = methodName;
                due = Time.time + delay;
            }
        }

        internal static void Track(MonoBehaviour mb) { if (!live.Contains(mb)) live.Add(mb); }
        internal static void Untrack(MonoBehaviour mb) => live.Remove(mb);
        internal static void Track(Coroutine c) => running.Add(c);
        internal static void Untrack(Coroutine c) => running.Remove(c);

        internal static void ScheduleDestroy(Object target, float delay)
        {
            if (!destroyQueue.Any(d => ReferenceEquals(d.target, target))) destroyQueue.Add((target, Time.time + delay));
        }

        /// <summary>Runs n frames of the player loop.</summary>
        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++) Frame();
        }

        /// <summary>Runs frames until the condition holds or the limit is reached; true if it held.</summary>
        public static bool FramesUntil(Func<bool> condition, int limit)
        {
            for (int i = 0; i < limit; i++)
            {
                if (condition()) return true;
                Frame();
            }
            return condition();
        }

        static void Frame()
        {
            Time.frameCount++;
            Time.time += Time.deltaTime;
            Time.unscaledTime += Time.FrameSeconds;
            Time.realtimeSinceStartup += Time.FrameSeconds;
            RunStarts();

            fixedAccumulator += Time.FrameSeconds * Time.timeScale;
            while (fixedAccumulator + 1e-6 >= Time.fixedDeltaTime)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                try
                {
                    ForLive(mb => Messages.Send(mb, "FixedUpdate"));
                    FixedStepped?.Invoke();
                }
                finally { Time.inFixedStep = false; }
            }

            RunStarts();
            ForLive(mb => Messages.Send(mb, "Update"));
            RunInvocations();
            Resume(c => c.ReadyThisFrame());
            Updated?.Invoke();
            ForLive(mb => Messages.Send(mb, "LateUpdate"));
            GUI.drawn.Clear();
            // OnGUI is sent once per frame here. Unity calls it several times per frame, once for
            // layout and repaint and again for each input event.
            ForLive(mb => Messages.Send(mb, "OnGUI"));
            Resume(c => c.waitsEndOfFrame);
            // Destroys that are due take effect only here, after OnGUI and after the coroutines
            // waiting for the end of the frame. Unity finishes them after the Update loop and
            // before rendering, so an end-of-frame coroutine here can still find an object
            // destroyed earlier in the same frame.
            RunDestroys();
        }

        static void ForLive(Action<MonoBehaviour> action)
        {
            foreach (MonoBehaviour mb in live.ToArray())
                if (!mb.destroyed && mb.started && mb.isActiveAndEnabled) action(mb);
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in live.ToArray())
            {
                if (mb.destroyed || mb.started || !mb.isActiveAndEnabled) continue;
                mb.started = true;
                object result = Messages.Call(mb, "Start");
                if (result is IEnumerator routine) mb.StartCoroutine(routine);
            }
        }

        static void RunInvocations()
        {
            foreach (MonoBehaviour mb in live.ToArray())
            {
                foreach (Invocation inv in mb.invocations.ToArray())
                {
                    if (mb.destroyed || inv.due > Time.time + 1e-5f || !mb.invocations.Contains(inv)) continue;
                    mb.invocations.Remove(inv);
                    Messages.Call(mb, inv.methodName);
                }
            }
        }

        static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (Coroutine c in running.ToArray())
                if (!c.finished && c.lastStepFrame != Time.frameCount && ready(c)) c.Step();
        }

        static void RunDestroys()
        {
            foreach (var entry in destroyQueue.ToArray())
            {
                if (entry.due > Time.time + 1e-5f) continue;
                destroyQueue.Remove(entry);
                if (Object.Alive(entry.target)) entry.target.DestroyNow();
            }
        }
    }

    /// <summary>Finds and calls the engine's messages by name on the most derived class that declares them.</summary>
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1).OrderBy(m => m.GetParameters().Length).FirstOrDefault();
                if (found != null) break;
            }
            cache[(type, name)] = found;
            return found;
        }

        internal static object Call(object target, string name, object arg = null)
        {
            MethodInfo method = Find(target.GetType(), name);
            if (method == null) return null;
            try
            {
                return method.Invoke(target, method.GetParameters().Length == 1 ? new[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        internal static void Send(MonoBehaviour mb, string name, object arg = null) => Call(mb, name, arg);
    }

    /// <summary>Awake, OnEnable, OnDisable and OnDestroy as the engine sends them.</summary>
    internal static class Lifecycle
    {
        internal static void Awaken(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            if (c is MonoBehaviour mb)
            {
                EngineLoop.Track(mb);
                Messages.Call(mb, "Awake");
            }
            if (c.destroyed || !c.gameObject.activeInHierarchy) return;
            if (!(c is Behaviour b) || b.enabled) Enable(c);
        }

        internal static void Enable(Component c)
        {
            c.OnEngineEnable();
            if (c is MonoBehaviour mb) Messages.Call(mb, "OnEnable");
        }

        internal static void Disable(Component c)
        {
            c.OnEngineDisable();
            if (c is MonoBehaviour mb) Messages.Call(mb, "OnDisable");
        }

        static bool IsOn(Component c) => !(c is Behaviour b) || b.enabled;

        internal static void RefreshActivation(GameObject root)
        {
            foreach (GameObject go in root.SelfAndDescendants(true).ToList())
            {
                bool now = go.activeInHierarchy;
                if (now == go.lastActiveInHierarchy) continue;
                go.lastActiveInHierarchy = now;
                foreach (Component c in go.components.ToArray())
                {
                    if (c.destroyed) continue;
                    if (now)
                    {
                        if (!c.awoken) Awaken(c);
                        else if (IsOn(c)) Enable(c);
                    }
                    else if (c.awoken)
                    {
                        if (IsOn(c)) Disable(c);
                        if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                    }
                }
            }
        }

        internal static void DestroyComponent(Component c)
        {
            // A Transform is skipped silently here. Unity logs an error for an attempt to destroy
            // a Transform and tells the caller to destroy the GameObject instead.
            if (c is Transform) return;
            Retire(c, c.gameObject.activeInHierarchy);
            c.gameObject.components.Remove(c);
        }

        static void Retire(Component c, bool active)
        {
            if (c.destroyed) return;
            if (c.awoken && active && IsOn(c)) Disable(c);
            if (c is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                mb.invocations.Clear();
                if (c.awoken) Messages.Call(mb, "OnDestroy");
                EngineLoop.Untrack(mb);
            }
            c.OnEngineDestroy();
            c.destroyed = true;
        }

        internal static void DestroyGameObject(GameObject go)
        {
            var all = go.SelfAndDescendants(true).ToList();
            var wasActive = all.ToDictionary(g => g, g => g.activeInHierarchy);
            foreach (GameObject g in all)
                foreach (Component c in g.components.ToArray()) Retire(c, wasActive[g]);
            go.transform.DetachFromParent();
            foreach (GameObject g in all)
            {
                g.destroyed = true;
                SceneRegistry.Unregister(g);
            }
        }
    }
}
