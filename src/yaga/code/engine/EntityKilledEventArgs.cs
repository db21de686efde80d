/*
 * Event payload pairing the killed entity with the entity that killed it.
 */
namespace yaga.code.engine {
    public class EntityKilledEventArgs : YagaEventArgs {
        public Entity Entity;
        public Entity Killer;
    }
}
