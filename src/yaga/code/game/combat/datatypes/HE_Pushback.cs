/*
 * On each hammer hit, posts a pushback event to the hit entity. The event carries the distance,
 * the hammer's position as the push origin, the global pushback curve and the source's Weight
 * stat.
 */
using yaga.code.engine;
using yaga.code.game.behaviours;
using UnityEngine;
using yaga.code.game.combat.datatypes;
using yaga.code.game.combat.damagers;
using yaga.code.game.utils;

namespace yaga.code.game.combat.datatypes
{
    [CreateAssetMenu(menuName = "Yaga/Crafting/HammerExtensions/TargetPushback")]
    public class HE_Pushback : HammerExtension
    {
        public float PushbackDistance = 2f;

        public override void OnHammerHit(DMG_FlyingHammer hammer, Entity other, Vector2 direction)
        {
            Entity entity = other;
            const int TARGETED_BASIC_CHASE__PUSHBACK = 404;
            // The Weight stat is read straight from the source entity, so this requires a hammer
            // whose source entity exists and has CharacterStats.
            entity.PostSelfEvent(TARGETED_BASIC_CHASE__PUSHBACK, new PushbackEventArgs
            {
                Distance = this.PushbackDistance,
                PusherPosition = hammer.transform.position,
                PushbackCurve = Globals.Instance.GameFeelTweakables.PushbackCurve,
                PusherWeight = hammer.AttackData.SourceEntity.GetComponent<CharacterStats>()[Stat.Weight]
            });
        }
    }
}
