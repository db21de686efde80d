/*
 * Interface sound effects numbered 0 to 10; the trailing comments record each implicit value, so
 * inserting a member shifts every later one.
 */
namespace yaga.code.game.enums
{
    public enum UISfx
    {
        MenuMove = 0,
        MenuConfirm, // 1
        MenuCancel, // 2
        MenuUnavailable, // 3
        RadialWheelOpen, // 4
        RadialWheelClose, // 5
        InteractionPromptActivated, // 6
        SpeechBubbleOpen, // 7
        SpeechBubbleClose, // 8
        LuckUseable, // 9
        LuckNotAvailable // 10
    }
}
