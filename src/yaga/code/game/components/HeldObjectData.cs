/*
 * Component holding one Entity reference in its Object field.
 */
using yaga.code.engine;

namespace yaga.code.game.components
{
    using UnityEngine;

    internal class HeldObjectData : YagaComponent
    {
        public Entity Object;
    }
}
