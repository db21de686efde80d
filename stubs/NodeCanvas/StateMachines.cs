// Stand-in for NodeCanvas's state machine owner (NodeCanvas.StateMachines): the game only finds it and enables it,
// so it is a graph owner with no state machine of its own.
using NodeCanvas.Framework;

namespace NodeCanvas.StateMachines
{
    public class FSMOwner : GraphOwner { }
}
