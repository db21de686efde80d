/*
 * Buff effect that bounces its own holder off the entities it touches while the holder is in the
 * focused-pushback state, up to a fixed number of times. OnApply caches the holder's
 * CharacterState, which the touch handler reads, so OnApply has to run first. Each qualifying
 * touch spends one jump and posts a focused pushback on the holder. Once the jumps run out,
 * CheckExpired reports the buff as finished.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.combat.datatypes;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    class PushbackTowardsNextEnemyOnContact : BuffEffect
    {
        /// <summary>
        /// This counter is lowered once per bounce and read by CheckExpired. With 3, the third
        /// bounce leaves 0 and the buff expires.
        /// </summary>
        public int NoOfJumps = 3;
        public float PushbackDistance = 3f;
        private CharacterState charState;
        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);
            charState = buffTarget.GetComponent<CharacterState>();
        }

        public override void OnBuffEvent(BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
        {
            base.OnBuffEvent(eventId, buffTarget, other, hitResults);
            if (eventId == BuffEvent.HasTouchedOther)
            {
                if (charState.HasActiveState(LifecycleState.FocusedPushback))
                {
                    if (NoOfJumps > 0)
                    {
                        NoOfJumps--;
                        var e = buffTarget;
                        var ev = Globals.Instance.EventIndexModule.GetEventId(Strings.Events.PUSHBACK);
                        PushbackEventArgs ea = new PushbackEventArgs();

                        ea.Distance = PushbackDistance;
                        ea.PusherPosition = other.transform.position;
                        ea.PushbackCurve = Globals.Instance.GameFeelTweakables.PushbackCurve;
                        ea.PusherWeight = buffTarget.GetComponent<CharacterStats>()[Stat.Weight];
                        ea.PushbackType = PushbackType.Focused;
                        // The direction points from the touched entity to the holder, so the
                        // holder is pushed away from what it touched.
                        ea.PushDirection = (charState.transform.position - other.transform.position).normalized;
                        e.PostSelfEvent(ev, ea);
                    }
                }
            }
        }

        public override bool CheckExpired()
        {
            return NoOfJumps <= 0;
        }
    }
}
