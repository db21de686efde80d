/*
 * Component holding one Sprite for a pickable object.
 */
using yaga.code.engine;
using yaga.code.game.scriptableobjects;
using UnityEngine;

namespace yaga.code.game.components
{
    internal class PickableObjectData : YagaComponent
    {
        public Sprite Sprite;
    }
}
