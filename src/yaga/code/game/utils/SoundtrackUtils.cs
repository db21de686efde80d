using UnityEngine;

namespace yaga.code.game.utils
{
    /// <summary>
    /// Switches the ambient, level and combat music.
    /// </summary>
    public class SoundtrackUtils : MonoBehaviour
    {
    }
}
