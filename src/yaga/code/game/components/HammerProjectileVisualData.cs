/*
 * Holds inspector references to a hammer sprite and its spiral sprite.
 */
using UnityEngine;

namespace yaga.code.game.components
{
    class HammerProjectileVisualData : MonoBehaviour
    {
        public SpriteRenderer HammerSprite;
        public SpriteRenderer HammerSpiral;
    } 
}
