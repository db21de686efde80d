/*
 * When the buff target lands a hit while one chosen combat move is active, this may spawn a body
 * part pickup with the world-drop animation. OnApply caches the target's CombatMoves, and the
 * chance is rolled once per HasHitOther event.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    class DropBodypartOnSickleHit : BuffEffect
    {
        [Strings.YagaProperty("yaga.code.game.Strings+CombatMoveNames.Values")]
        public string TargetCombatMove;

        /// <summary>
        /// A probability from 0 to 1 rolled with Chance01; at 0.3, about three hits in ten drop a
        /// body part.
        /// </summary>
        [Range(0, 1)]
        public float BodyPartDropChance = .3f;

        CombatMoves cm;

        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);
            cm = buffTarget.GetComponent<CombatMoves>();
        }

        public override void OnBuffEvent(global::BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
        {
            // Base handling runs first, for every event.
            base.OnBuffEvent(eventId, buffTarget, other, hitResults);
            if (eventId == BuffEvent.HasHitOther)
            {
                // Each check in the chain skips silently: when there is no CombatMoves, no active
                // move, or a move with a different name.
                if (cm)
                {
                    if (cm.ActiveCombatMove != null)
                    {
                        if (cm.ActiveCombatMove.Settings.Name == TargetCombatMove)
                        {
                            if (MathHelpers.Chance01(BodyPartDropChance))
                            {
                                // The drop lands at the hit entity when the event gives one,
                                // otherwise at the buff target.
                                Vector2 pos = other != null ? other.transform.position : buffTarget.transform.position;
                                Globals.Instance.GameActions.SpawnItem(Strings.PickUps.BodyPartPickUp, pos, animation: Strings.Animations.WorldItemDrop);
                            }
                        }
                    }
                }
            }
        }
    }
}
