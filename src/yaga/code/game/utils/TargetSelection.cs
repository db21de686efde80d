using UnityEngine;

namespace yaga.code.game.utils
{
    /// <summary>
    /// Finds the targets of attacks and throws around an entity.
    /// </summary>
    public class TargetSelection : MonoBehaviour
    {
    }
}
