using UnityEngine;

namespace yaga.code.game.utils
{
    /// <summary>
    /// An empty component whose only use is to run coroutines for objects that cannot.
    /// </summary>
    public class CoroutineHolder : MonoBehaviour
    {
    }
}
