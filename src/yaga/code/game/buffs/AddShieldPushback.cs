/*
 * Pushes back melee attackers that hit the shield move. OnApply stores the buff target. When the
 * buff reports Applied, OnBuffEvent hands IVANSSHIELD_HIT, a fixed key and HandleShieldHit to the
 * global event system, and the handler posts a pushback event to the attacker.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.combat;
using yaga.code.game.combat.moves;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    [AddComponentMenu("Yaga/Buffs/Buff - Add Gold To HP when pick Up")]
    internal class AddShieldPushback : BuffEffect
    {
        private Entity buffTarget;
        public float PushbackDistance = 2f;
        private string uniqueName = nameof(AddShieldPushback);
        

        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);
            this.buffTarget = buffTarget;
        }
        
        public override void OnBuffEvent(BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
        {
            if (eventId == BuffEvent.Applied)
            {
                Globals.Instance.Events.ProcessPersistentEvents(CM_IvansShield.IVANSSHIELD_HIT, uniqueName, HandleShieldHit);
            }
        }

        private void HandleShieldHit(YagaEventArgs eventArgs)
        {
            var castedArgs = eventArgs as IvansShieldWasHitEventArgs;
            // Only melee attacks are answered; other attacks get no pushback.
            if (castedArgs.AttackData.CombatMoveSettings.MeleeAttack)
            {
                // The pusher position is this component's own transform, the curve comes from the
                // global tweakables, and the weight is read from the buff target's CharacterStats
                // at hit time; Distance defaults to 2.
                castedArgs.Attacker.PostSelfEvent(CombatEvents.RECEIVE_PUSHBACK, new PushbackEventArgs
                {
                    Distance = PushbackDistance,
                    PusherPosition = base.transform.position,
                    PushbackCurve = Globals.Instance.GameFeelTweakables.PushbackCurve,
                    PusherWeight = buffTarget.GetComponent<CharacterStats>()[Stat.Weight]
                });
            }
        }       
    }
}
