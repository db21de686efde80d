/*
 * Marker component with no fields or logic of its own.
 */
using UnityEngine;
using yaga.code.engine;

namespace yaga.code.game.components
{
    internal class BorderChunk : YagaComponent{}
}
