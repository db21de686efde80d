/*
 * Per-entity snapshot of input state. Melee, ranged and secondary each have pressed, down and up
 * flags, other actions have one flag, plus the last button id.
 */
using yaga.code.engine;

namespace yaga.code.game.components
{
    public class InputData : YagaComponent
    {
        public bool MeleeIsPressed;
        public bool MeleeIsDown;
        public bool MeleeIsUp;
        public bool RangedIsPressed;
        public bool RangedIsDown;
        public bool RangedIsUp;
        public bool ItemIsPressed;
        public bool SecondaryIsPressed;
        public bool SecondaryIsDown;
        public bool SecondaryIsUp;
        public bool InventoryIsPressed;
        public bool UserInputDetected;
        public uint LastButtonPressedId;
        public bool BlockIsPressed;
    }
}
