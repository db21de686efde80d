/*
 * Adds Buff once to the source entity's BuffHolder when the move starts.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.buffs;
using yaga.code.game.combat.datatypes;
using yaga.code.game.utils;

namespace yaga.code.game.combat.moves
{
    class CM_ApplyBuffOnSelf : CombatMoveScript
    {
        public Buff Buff;

        public override void OnCombatMoveStart()
        {
            base.OnCombatMoveStart();
            BuffHolder holder = sourceEntity.GetComponent<BuffHolder>();
            holder.AddBuff(Buff);
        }
    }
}
