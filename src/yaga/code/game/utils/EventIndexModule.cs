using System.Collections.Generic;
using yaga.code.engine;

namespace yaga.code.game.utils
{
    /// <summary>
    /// Maps the event names of Strings.Events to the bus ids of the same events. A name that is
    /// not in the map throws.
    /// </summary>
    public class EventIndexModule
    {
        private readonly Dictionary<string, uint> ids = new Dictionary<string, uint>
        {
            { Strings.Events.PUSHBACK, YagaEvents.PushbackEvent },
            { Strings.Events.COMBAT_MOVE_STARTED, YagaEvents.CombatMoveStarted },
        };

        public uint GetEventId(string eventName)
        {
            return ids[eventName];
        }
    }
}
