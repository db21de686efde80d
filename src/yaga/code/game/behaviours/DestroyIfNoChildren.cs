/*
 * Checks each frame and recycles this object as soon as its transform has no children left.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
    public class DestroyIfNoChildren : MonoBehaviour
    {
        public void Update()
        {
            if (transform.childCount == 0)
            {
                transform.Recycle();
            }
        }
    }
}
