/*
 * Buff effect that pushes another entity away from the buff holder. When the configured buff event
 * fires for a melee hit, it posts a pushback event to that entity, using a fixed distance, the
 * global pushback curve and the holder's weight stat. The base handler then runs for every event,
 * whether or not a pushback was posted.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat.datatypes;
using yaga.code.game.behaviours;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    [AddComponentMenu("Yaga/Buffs/Buff - pushback on event")]
    class PushbackOnEvent : BuffEffect
    {
        public BuffEvent Event;
        public float PushbackDistance = 4f;
        public override void OnBuffEvent(BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
        {
            if (eventId == Event && hitResults.IsMelee)
            {
                if (other != null)
                {
                    var e = other;
                    var ev = Globals.Instance.EventIndexModule.GetEventId(Strings.Events.PUSHBACK);
                    PushbackEventArgs ea = new PushbackEventArgs();

                    ea.Distance = PushbackDistance;
                    ea.PusherPosition = buffTarget.transform.position;
                    ea.PushbackCurve = Globals.Instance.GameFeelTweakables.PushbackCurve;
                    // Weight comes from the holder's CharacterStats, so the holder needs that
                    // component whenever this branch runs.
                    ea.PusherWeight = buffTarget.GetComponent<CharacterStats>()[Stat.Weight];

                    // The event is posted on the other entity itself, so that entity's own
                    // pushback handling moves it away from PusherPosition.
                    e.PostSelfEvent(ev, ea);
                }
            }

            base.OnBuffEvent(eventId, buffTarget, other);
        }
    }
}
