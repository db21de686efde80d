/*
 * Marks a player object and exposes its entity's name, also returned by ToString.
 */
using yaga.code.engine;

namespace yaga.code.game.gameplay {

    public class PlayerReference : YagaBehaviour
    {
        public enum PlayerIndex
        {
            Player1
        }

        public string Name => entity.EntityName;

        public override string ToString()
        {
            return Name;
        }
    }

}
