/*
 * When the bearer lands a ranged hit with its primary weapon, it may pull the struck entity
 * towards itself by PullDistance, rolling against ChanceToPull on each qualifying hit. The pull is
 * a pushback event posted to the victim, with its direction reversed to point at the bearer.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.combat;
using yaga.code.game.combat.datatypes;
using yaga.code.game.scriptableobjects.crafting;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    internal class PullOnRangedAttack : BuffEffect
    {
        public float PullDistance = 2;
        
        /// <summary>
        /// A percentage from 0 to 100; the Range attribute limits it to that span in the inspector.
        /// </summary>
        [Range(0, 100)]
        public float ChanceToPull = 100;
        private Entity buffTarget;
        private CombatMoves cm;
        private const string UniqueId = "PullOnRangedAttack";

        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);
            this.buffTarget = buffTarget;
            this.cm = buffTarget.GetComponent<CombatMoves>();
        }
        public override void OnBuffEvent(BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
        {
            if (eventId == BuffEvent.HasHitOther)
            {
      
                // The chance roll comes last, so through short-circuiting it is only made for hits
                // that already pass the null, ranged and primary weapon checks.
                if (other && hitResults != null && !hitResults.IsMelee && hitResults.WeaponType == WeaponType.Primary && MathHelpers.Chance100(this.ChanceToPull))
                {
                    other.PostSelfEvent(GameEvents.OnPushback, new PushbackEventArgs
                    {
                        Distance = PullDistance,
                        PusherPosition = this.buffTarget.transform.position,
                        PushbackCurve = Globals.Instance.GameFeelTweakables.PushbackCurve,
                        PusherWeight = this.buffTarget.GetComponent<CharacterStats>()[Stat.Weight],
                        PushbackType = PushbackType.Normal,
                        PushDirection = (this.buffTarget.transform.position - other.transform.position).normalized
                    });
                }
                
            }
            base.OnBuffEvent(eventId, buffTarget, other);
        }

    }
}
