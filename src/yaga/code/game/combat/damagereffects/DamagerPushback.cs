/*
 * Knocks the hit entity back by posting a Pushback event to it. The distance and attack weight
 * come from the damage values, and the curve comes from the global game-feel settings.
 */
using yaga.code.engine;
using yaga.code.game.combat.datatypes;
using yaga.code.game.components.attackdata;
using yaga.code.game.healing;
using yaga.code.game.utils;
using UnityEngine;

namespace yaga.code.game.combat.damagereffects
{
    public class DamagerPushback : DamagerEffect
    {
        public override void Apply(Entity target, AttackData attackData, Vector2 direction, AttackValues damageValues)
        {
            // The pusher position is the attack data object's own position, not the source
            // entity's.
            target.PostSelfEvent((uint)GameEvents.Pushback, new PushbackEventArgs
            {  Distance = damageValues.PushbackDistance, 
                PusherPosition = attackData.transform.position, 
                PushbackCurve = Globals.Instance.GameFeelTweakables.PushbackCurve,
                PusherWeight = damageValues.AttackWeight
            });
        }
    }
}
