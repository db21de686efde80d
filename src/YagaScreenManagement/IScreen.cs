using UnityEngine;

namespace YagaScreenManagement
{
    /// <summary>
    /// A screen that the stack shows and hides: a menu, which the stack hides while another screen
    /// is on top of it, or a scene. The instruction that Add and Remove return may be null.
    /// </summary>
    public interface IScreen
    {
        bool IsMenu { get; }

        YieldInstruction Add();

        YieldInstruction Remove();
    }
}
