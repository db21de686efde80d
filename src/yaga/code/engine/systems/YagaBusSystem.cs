using System.Collections.Generic;
using UnityEngine;

namespace yaga.code.engine.systems
{
    /// <summary>
    /// The game-wide event bus. A posted event stays queued through the frame after the one it was
    /// posted in, or until FlushEventsRecords; each listener name takes each event once, in order,
    /// also when it polls for the first time after the post, so pollers that ran earlier in the
    /// frame than the poster still get it, while a listener made long after does not take it stale.
    /// </summary>
    public class YagaBusSystem : MonoBehaviour
    {
        public delegate void FrameEventCallback(YagaEventArgs eventArgs);

        public delegate void PreprocessEventHandler(uint eventId, YagaEventArgs eventArgs);

        /// <summary>
        /// Runs before the event is queued, so a handler may change its arguments.
        /// </summary>
        public event PreprocessEventHandler OnPreprocessEvent;

        public class TimingEvents
        {
            public const uint GAMEPLAY_STARTED = YagaEvents.GameplayStart;
        }

        private struct EventRecord
        {
            public long Sequence;
            public int Frame;
            public YagaEventArgs Args;
        }

        private readonly Dictionary<uint, List<EventRecord>> records = new Dictionary<uint, List<EventRecord>>();
        private readonly Dictionary<(uint, string), long> taken = new Dictionary<(uint, string), long>();
        private long sequence;

        public void PostPersistentEvent(uint id, YagaEventArgs args = null)
        {
            OnPreprocessEvent?.Invoke(id, args);
            if (!records.TryGetValue(id, out List<EventRecord> list))
            {
                records[id] = list = new List<EventRecord>();
            }
            list.RemoveAll(r => r.Frame < Time.frameCount - 1);
            list.Add(new EventRecord { Sequence = ++sequence, Frame = Time.frameCount, Args = args });
        }

        public void ProcessPersistentEvents(uint id, string listenerUniqueName, FrameEventCallback callback)
        {
            if (!records.TryGetValue(id, out List<EventRecord> list))
            {
                return;
            }
            taken.TryGetValue((id, listenerUniqueName), out long last);
            foreach (EventRecord record in list.ToArray())
            {
                if (record.Sequence <= last || record.Frame < Time.frameCount - 1) continue;
                last = record.Sequence;
                taken[(id, listenerUniqueName)] = last;
                callback(record.Args);
            }
        }

        public void FlushEventsRecords()
        {
            records.Clear();
        }
    }
}
