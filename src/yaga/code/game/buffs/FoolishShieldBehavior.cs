/*
 * Reacts to blocked hits while the buff holder is performing one chosen combat move. On each
 * update it drains persistent BlockedDamage events through HandleParryEvent. For each event, a
 * random roll picks one outcome for the parry's target: the enrage buff, a stun, or pure damage.
 * The CombatMoves component cached in OnApply is what HandleParryEvent checks, so OnApply must run
 * before the first update.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat;
using yaga.code.game.utils;
using static yaga.code.game.Strings;

namespace yaga.code.game.buffs
{
    class FoolishShieldBehavior : BuffEffect
    {
        [YagaProperty(typeof(Strings.CombatMoveNames))]
        public string TargetCombatMove;

        public float StunDuration = 5f;
        public float Damage = 10f;
        public Buff EnrangeBuff;

        /// <summary>
        /// Cached by OnApply and read by HandleParryEvent to see which move is active.
        /// </summary>
        private CombatMoves cm = null;

        /// <summary>
        /// Handed to ProcessPersistentEvents together with the BlockedDamage id each update.
        /// </summary>
        private string uniqueName = "FoolishShieldBehavior";

        public FoolishShieldBehavior()
        {

        }

        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);
            cm = buffTarget.GetComponent<CombatMoves>();
        }

        public override void OnBuffEvent(BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
        {
            base.OnBuffEvent(eventId, buffTarget, other, hitResults);

            if(eventId == BuffEvent.OnUpdate)
            {
                Globals.Instance.Events.ProcessPersistentEvents((uint)YagaEvents.BlockedDamage, uniqueName, HandleParryEvent);
            }
        }

        private void HandleParryEvent(YagaEventArgs eventArgs)
        {
            // Parries only count while the active move's settings name equals TargetCombatMove,
            // and they are ignored when no CombatMoves was found.
            if (cm && cm.ActiveCombatMove != null && cm.ActiveCombatMove.Settings.Name == TargetCombatMove)
            {
                // The roll lies in [0, 1] and is split into thirds: at 0.66 or above the enrage
                // buff is added, from 0.33 up to 0.66 the target is stunned, and below 0.33 it
                // takes pure damage. For example, 0.5 stuns for StunDuration seconds.
                float probability = UnityEngine.Random.Range(0f, 1f);
                // The payload is read as ParryEffectArgs to reach its Target.
                ParryEffectArgs pe = (eventArgs as ParryEffectArgs);
                if (pe.Target != null)
                {
                    if(probability >= 0.66)
                    {
                        BuffHolder buffHolder = pe.Target.GetComponent<BuffHolder>();
                        if (buffHolder)
                        {
                            buffHolder.AddBuff(EnrangeBuff);
                        }
                    }
                    else if(probability >= 0.33 && probability < 0.66)
                    {
                        Entity entity = pe.Target.GetComponent<Entity>();
                        if(entity != null)
                        {
                            entity.PostSelfEvent((int)YagaEvents.SelfStunned, new StunnedEventArgs { Duration = StunDuration });
                        }
                    }
                    else
                    {
                        Entity entity = pe.Target.GetComponent<Entity>();
                        if (entity != null)
                        {
                            // Damage goes through CombatRules.DealPureDamage with zero vectors for
                            // both direction arguments.
                            combat.CombatRules.DealPureDamage(entity, Damage, Vector2.zero, Vector2.zero);
                        }
                    }
                }

            }
        }
    }
}
