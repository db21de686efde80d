/*
 * When the configured animation event fires, it adds Buff to the source's own BuffHolder and
 * raises the damage level on its LikhoBehaviour, skipping either step if that component is
 * missing.
 */
using UnityEngine;
using yaga.code.game.behaviours;
using yaga.code.game.buffs;
using yaga.code.game.combat.datatypes;

namespace yaga.code.game.combat.moves
{
    public class CM_LikhoApplyBuff : CombatMoveScript
    {
        [Strings.YagaProperty(typeof(Strings.AnimationEvents))]
        public string AnimationEvent = string.Empty;

        public Buff Buff;


        public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
        {
            base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);

            // Every matching event calls both steps again, so repeated events raise the damage
            // level repeatedly.
            if (eventName == this.AnimationEvent)
            {
                this.ApplyBuff();
            }
        }

        void ApplyBuff()
        {
            BuffHolder buffHolder = this.sourceEntity.GetComponent<BuffHolder>();
            {
                if (buffHolder)
                {
                    buffHolder.AddBuff(this.Buff, null);
                }
            }

            LikhoBehaviour behaviour = this.sourceEntity.GetComponent<LikhoBehaviour>();
            {
                if (behaviour)
                {
                    behaviour.IncreaseDamageLevel();
                }
            }
        }

    }
}
