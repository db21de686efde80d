using yaga.code.engine;

namespace yaga.code.game.combat.moves
{
    /// <summary>
    /// Holds ModelConversation.SelfEvents.Values, the self-event ids that the bear claw move posts.
    /// </summary>
    public class ModelConversation
    {
        /// <summary>
        /// Groups the self-event ids.
        /// </summary>
        public class SelfEvents
        {
            /// <summary>
            /// Each name is the YagaEvents id of the same meaning.
            /// </summary>
            public static class Values
            {
                public const uint PushbackEvent = YagaEvents.PushbackEvent;
                public const uint StunnedEnd = YagaEvents.RemoveStunState;
                public const uint FrontFacing = YagaEvents.Targeted;
                public const uint MovementChanged = YagaEvents.MovementChanged;
            }
        }
    }
}
