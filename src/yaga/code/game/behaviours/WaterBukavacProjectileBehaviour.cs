/*
 * A projectile that can spawn a swarmer minion. When its animation playback raises the event named
 * by AnimationEvent, it picks a random prefab from Minion. It spawns that prefab at its own
 * position only if three checks pass: the entity that fired it (taken from DMG_BukavacProjectile's
 * attack data) has a WaterBukavacBehaviour, that behaviour's CanSpawnSwarmer allows another
 * minion, and no collider on CollisionLayerForSpawnPosition lies within one unit. The new minion
 * is registered with the source, placed under the source's parent, and set to award no XP and drop
 * no loot.
 */
using System.Collections.Generic;
using static yaga.code.game.Strings;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat.damagers;
using yaga.code.game.components;

namespace yaga.code.game.behaviours
{
    [RequireComponent(typeof(AnimationPlayback))]
    public class WaterBukavacProjectileBehaviour : YagaBehaviour
    {
        [YagaProperty("yaga.code.game.Strings+AnimationEvents.Values")]
        public string AnimationEvent;
        public List< GameObject > Minion;
        public LayerMask CollisionLayerForSpawnPosition;

        /// <summary>
        /// Reusable result buffer for the non-allocating overlap query, sized to 10 in
        /// GetReferences.
        /// </summary>
        protected Collider2D[] hits;

        public override void GetReferences()
        {
            base.GetReferences();
            hits = new Collider2D[ 10 ];
        }

        //*******************   EVENT HANDLING   ******************************//
        protected override void OnSelfEvent( uint eventId, YagaEventArgs eventArgs )
        {
            base.OnSelfEvent( eventId, eventArgs );
            switch ( eventId )
            {
                case Events.Animation:
                {
                    var args = eventArgs as AnimationEventArgs;
                    if ( args.AnimationEvent == AnimationEvent )
                    {
                        // The integer Random.Range excludes its upper bound, so this picks from 0
                        // to Count-1; Minion must hold at least one prefab for the indexing below.
                        var randomIndex = Random.Range( 0, Minion.Count );
                        var dmg         = GetComponent< DMG_BukavacProjectile >();
                        var sourceBeh   = dmg.AttackData.SourceEntity.GetComponent< WaterBukavacBehaviour >();

                        if ( sourceBeh && sourceBeh.CanSpawnSwarmer() && IsValidSpawnLocation() )
                        {
                            GameObject newObj = Instantiate( Minion[ randomIndex ], transform.position, Quaternion.identity );
                            sourceBeh.AddMinion( newObj );
                            // Parenting to the source's parent makes the minion a sibling of the
                            // source in the hierarchy.
                            newObj.transform.SetParent( sourceBeh.transform.parent );

                            var death = newObj.GetComponent< EntityDeath >();
                            if ( death )
                            {
                                death.AwardXP  = false;
                                death.DropLoot = null;
                            }
                        }
                    }

                    break;
                }
            }
        }

        private bool IsValidSpawnLocation()
        {
            // Any single overlap blocks the spawn; the buffer size of 10 only caps how many hits
            // are written, not the test.
            var totalHits = Physics2D.OverlapCircleNonAlloc( transform.position, 1.0f, hits, CollisionLayerForSpawnPosition );
            if ( totalHits == 0 )
            {
                return true;
            }

            return false;
        }
    }
}
