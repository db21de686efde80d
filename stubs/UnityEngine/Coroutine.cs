// Stand-in for the Unity engine's coroutines and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly string methodName;
        internal bool finished, waitsEndOfFrame;
        internal int lastStepFrame = -1;
        float resumeAt = -1f;
        Coroutine waitsFor;
        AsyncOperation waitsOperation;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
            methodName = MethodNameOf(routine);
            EngineLoop.Track(this);
        }

        static string MethodNameOf(IEnumerator routine)
        {
            string typeName = routine.GetType().Name;
            int start = typeName.IndexOf('<'), end = typeName.IndexOf('>');
            return start >= 0 && end > start ? typeName.Substring(start + 1, end - start - 1) : typeName;
        }

        internal bool Runs(IEnumerator routine) => stack.Contains(routine);

        internal bool ReadyThisFrame()
        {
            if (waitsEndOfFrame) return false;
            if (waitsFor != null) return waitsFor.finished;
            if (waitsOperation != null) return waitsOperation.isDone;
            return resumeAt < 0f || Time.time + 1e-5f >= resumeAt;
        }

        internal void Stop()
        {
            finished = true;
            owner.coroutines.Remove(this);
            EngineLoop.Untrack(this);
        }

        internal void Step()
        {
            lastStepFrame = Time.frameCount;
            waitsEndOfFrame = false;
            waitsFor = null;
            waitsOperation = null;
            resumeAt = -1f;
            while (!finished && stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (finished) return;
                if (!more)
                {
                    stack.Pop();
                    continue;
                }
                switch (top.Current)
                {
                    case WaitForSeconds w:
                        resumeAt = Time.time + w.seconds;
                        return;
                    case WaitForEndOfFrame _:
                        waitsEndOfFrame = true;
                        return;
                    case Coroutine other:
                        if (!other.finished) waitsFor = other;
                        return;
                    case AsyncOperation op:
                        if (!op.isDone) waitsOperation = op;
                        return;
                    case IEnumerator nested:
                        stack.Push(nested);
                        continue;
                    default:
                        return;
                }
            }
            if (!finished) Stop();
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        /// <summary>
        /// This is a plain event. A handler added after Complete has run is never called, whereas
        /// Unity calls a handler at once if it is registered after the operation has already
        /// completed.
        /// </summary>
        public event Action<AsyncOperation> completed;

        internal void Complete()
        {
            isDone = true;
            completed?.Invoke(this);
        }
    }
}
