using UnityEngine;

namespace yaga.code.game.utils
{
    public static class GameObjectExtensions
    {
        /// <summary>
        /// True when the object's layer is one of the mask's layers.
        /// </summary>
        public static bool IsInLayerMask(this GameObject gameObject, LayerMask mask)
        {
            return (mask.value & (1 << gameObject.layer)) != 0;
        }
    }
}
