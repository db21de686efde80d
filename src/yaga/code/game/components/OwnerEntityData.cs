/*
 * Component holding a single integer entity id.
 */
using yaga.code.engine;

namespace yaga.code.game.components
{
    internal class OwnerEntityData : YagaComponent
    {
        public int EntityId;
    }
}
