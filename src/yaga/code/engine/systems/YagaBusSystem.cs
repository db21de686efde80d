using System.Collections.Generic;
using UnityEngine;

namespace yaga.code.engine.systems
{
    /// <summary>
    /// The game-wide event bus. A posted event stays queued until FlushEventsRecords; each listener
    /// name takes each event once, in order, also when it polls for the first time after the post.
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
            list.Add(new EventRecord { Sequence = ++sequence, Args = args });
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
                if (record.Sequence <= last) continue;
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
