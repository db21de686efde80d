/*
 * When a speech bubble shows: always, never, or when the player approaches.
 */
using yaga.code.utils;

namespace yaga.code.game.enums
{
    public enum SpeechBubbleVisibility
    {
        AlwaysOn,
        AlwaysOff,
        OnPlayerApproach
    }
}
