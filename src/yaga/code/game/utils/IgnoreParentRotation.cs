/*
 * Keeps this object's world rotation at identity after each frame's updates.
 */
using UnityEngine;

namespace yaga.code.game.utils
{
    class IgnoreParentRotation : MonoBehaviour
    {
        void LateUpdate()
        {
            transform.rotation = Quaternion.identity;
        }
    }
}
