// Stand-in for the Unity engine's Animator and state machine behaviours: the animator holds its values and plays
// no states of its own.
namespace UnityEngine
{
    public class Animator : Behaviour { }

    public struct AnimatorStateInfo
    {
        internal string name;

        /// <summary>True for the state's name or its "Layer.Name" path.</summary>
        public bool IsName(string name) => this.name != null && (this.name == name || name.EndsWith("." + this.name));
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}
