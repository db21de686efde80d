using System;
using UnityEngine;

namespace yaga.code.game.user_data.data
{
    /// <summary>
    /// Play time and the date last played. Both are kept as ticks, since the engine's serializer
    /// writes neither TimeSpan nor DateTime.
    /// </summary>
    [Serializable]
    public class TimingData
    {
        [SerializeField] private long totalGameTimeTicks;
        [SerializeField] private long lastPlayedDateTicks;

        public TimeSpan TotalGameTime
        {
            get { return new TimeSpan(totalGameTimeTicks); }
            set { totalGameTimeTicks = value.Ticks; }
        }

        public DateTime LastPlayedDate
        {
            get { return new DateTime(lastPlayedDateTicks); }
            set { lastPlayedDateTicks = value.Ticks; }
        }
    }
}
