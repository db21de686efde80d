/*
 * Each time an animation event named AnimantionEvent reaches this move, it adds Buff to the source
 * entity's BuffHolder.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.buffs;
using yaga.code.game.combat.datatypes;
using yaga.code.game.utils;

namespace yaga.code.game.combat.moves
{
    /// <summary>
    /// Applies the buff to the source entity when the configured animation event is reached
    /// </summary>
    class CM_ApplyBuffOnEvent : CombatMoveScript
    {
        public Buff Buff;
        [Strings.YagaProperty("yaga.code.game.Strings+AnimationEvents.Values")] public string AnimantionEvent;

        public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam,
                                              string stringParam)
        {
            base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);

            // The animation name is not checked, so a matching event from any animation triggers
            // the buff, and each occurrence adds it again.
            if (eventName == AnimantionEvent)
            {
                BuffHolder holder = sourceEntity.GetComponent<BuffHolder>();
                holder.AddBuff(Buff);
            }
        }
    }
}
