/*
 * Event payload with an attack's result, the owner's name, the combat move and the target tags.
 */
using System;
using yaga.code.game.enums;

namespace yaga.code.engine {
    public class AttackResultEventArgs : YagaEventArgs {
        public AttackResult Result;
        public String OwnerName;
        public String CombatMove;
        public TagList TargetTags;
    }
}
