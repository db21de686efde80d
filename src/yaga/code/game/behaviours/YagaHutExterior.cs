/*
 * An empty YagaBehaviour subclass that adds no behaviour of its own.
 */
using yaga.code.engine;

namespace yaga.code.game.behaviours
{
    class YagaHutExterior : YagaBehaviour
    {
    }
}
