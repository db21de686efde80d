/*
 * Buff effect that removes one lifecycle state from the holder's available states while the buff
 * is active. If ReAddOnRemove is set, the state is added back when the buff is removed.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    [AddComponentMenu("Yaga/Buffs/Buff - Add Gold To HP when pick Up")]
    class RemoveStateFromChar : BuffEffect
    {
        public LifecycleState State;
        /// <summary>
        /// When false, the state stays unavailable after the buff ends.
        /// </summary>
        public bool ReAddOnRemove = true;
        private CharacterState charState;
        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);
            charState = buffTarget.GetComponent<CharacterState>();
            charState.RemoveFromAvailableStates(State);
        }

        public override void OnRemoved(Entity buffTarget)
        {
            base.OnRemoved(buffTarget);
            if(charState && ReAddOnRemove)
            {
                charState.AddToAvailableStates(State);
            }
        }
    }
}
