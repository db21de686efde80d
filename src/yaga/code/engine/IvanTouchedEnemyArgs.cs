/*
 * Event payload carrying the enemy entity that was touched.
 */
namespace yaga.code.engine {
    public class IvanTouchedEnemyArgs : YagaEventArgs {
        public Entity TouchedEnemyEntity;
    }
}
