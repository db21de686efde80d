using System.Collections.Generic;
using UnityEngine;
using yaga.code.engine;
using System.Collections.ObjectModel;
using yaga.code.game.combat;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    /// <summary>
    /// Owns every buff on an entity, routes combat and movement events to them, and applies and
    /// removes buffs only during OnUpdate.
    /// </summary>
    public class BuffHolder : YagaBehaviour
    {
        /// <summary>
        /// Keep a record of buffs affecting this player + who from
        /// </summary>
        public class BuffRecord
        {
            public string sourceId;
            public Buff   buffObject;
            /// <summary>
            /// Removal is deferred to the next OnUpdate so lists are never modified in the middle
            /// of event dispatch.
            /// </summary>
            public bool   KillOnNextUpdate;

            public BuffRecord(Buff buff, string id)
            {
                buffObject         = buff;
                sourceId           = id;
                KillOnNextUpdate   = false;
            }
        }

        public delegate void CustomizeBuff(Buff buff);

        public Buff BuffToAdd;
        private List< BuffRecord > activeBuffs;
        private List< BuffRecord > queuedBuffs;
        private Vector3            lastFramePosition;
        private Transform          buffsRoot;

        [ContextMenu("Add Test Buff")]
        public void AddTestBuff()
        {
            AddBuff(BuffToAdd);
        }

        /// <summary>
        /// Setup the buff holder
        /// </summary>
        public override void GetReferences()
        {
            base.GetReferences();
            // Buff instances are spawned under this child so they move with and are destroyed with
            // the holder.
            var inst = new GameObject("buffs");
            inst.transform.SetParent(transform);
            buffsRoot    = inst.transform;
            activeBuffs  = new List< BuffRecord >();
            queuedBuffs  = new List< BuffRecord >();
        }

        //*******************   EVENT HANDLING   ******************************//
        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs )
        {
            switch ( eventId )
            {
                //Take Damage
                case Events.WasHit:
                {
                    var args = eventArgs as HitResultsEventArgs;
                    var attacker = args.Attacker;

                    // Buffs added here go to queuedBuffs, so changing activeBuffs during this loop
                    // is avoided.
                    foreach ( var buffObject in activeBuffs )
                    {
                        buffObject.buffObject.OnEvent(BuffEvent.WasHit, entity, attacker, args);
                    }
                    return;
                }
                case Events.HasHit:
                {
                    var args = eventArgs as HitResultsEventArgs;
                    var defender = args.Defender;

                    foreach ( var buffObject in activeBuffs )
                    {
                        buffObject.buffObject.OnEvent(BuffEvent.HasHitOther, entity, defender, args );
                    }
                    return;
                }
                case Events.CollisionTouch:
                {
                    var args     = eventArgs as CollisionEventArgs;
                    var collidedWith = args.CollidedWith;
                    // Touch events reach buffs only for entities tagged "enemy".
                    if (!collidedWith.HasTag("enemy"))
                        return;
                    
                    foreach ( var buffObject in activeBuffs )
                    {
                        buffObject.buffObject.OnEvent(BuffEvent.HasTouchedOther, entity, collidedWith);
                    }
                    return;
                }
                case Events.HasKilledOther:
                {
                    var args     = eventArgs as HitResultsEventArgs;
                    var defender = args.Defender;

                    foreach ( var buffObject in activeBuffs )
                    {
                        buffObject.buffObject.OnEvent(BuffEvent.HasKilledOther, entity, defender, args );
                    }
                    return;
                }
                case Events.HasKilled:
                {
                    var args     = eventArgs as HitResultsEventArgs;
                    var defender = args.Defender;

                    foreach ( var buffObject in activeBuffs )
                    {
                        buffObject.buffObject.OnEvent(BuffEvent.HasKilledEnemy, entity, defender, args );
                    }
                    return;
                }
                
            }
        }


        //*******************   UPDATE   ******************************//
        public override void OnUpdate()
        {

            // lastFramePosition starts at the origin, so a holder placed elsewhere sends one Moved
            // event on its first update.
            var newPos = transform.position;
            if (newPos != lastFramePosition)
            {
                foreach (var buffObject in activeBuffs)
                {
                    buffObject.buffObject.OnEvent(BuffEvent.Moved, entity);
                }
                lastFramePosition = newPos;
            }

            // Move any newly queued buffs into the active list and apply them
            foreach ( var buffObject in queuedBuffs )
            {
                // A buff removed while still queued is skipped and never applied; its spawned
                // object is not destroyed here.
                if ( !buffObject.KillOnNextUpdate )
                {
                    activeBuffs.Add( buffObject );
                    buffObject.buffObject.OnApply( entity );
                }
            }

            // Cleared after the loop because a foreach cannot remove entries while it runs.
            queuedBuffs.Clear();

            // Run the update on buffs AND see if any have timed out...
            for ( var i = activeBuffs.Count - 1; i >= 0; i-- )
            {
                var buff = activeBuffs[ i ];
                if ( buff.KillOnNextUpdate )
                {
                    activeBuffs.RemoveAt( i );
                    ExecuteKillBuff(buff.buffObject);
                }
                else
                {
                    buff.buffObject.OnEvent(BuffEvent.Update, entity);

                    if ( !buff.buffObject.IsAlive )
                    {
                        ExecuteKillBuff(buff.buffObject);
                        activeBuffs.RemoveAt( i );
                    }
                }
            }
        }

        /// <summary>
        /// OnRemoved runs before Destroy so effects can still reach the buff object while undoing
        /// themselves.
        /// </summary>
        private void ExecuteKillBuff( Buff buff ) {
            buff.OnRemoved( entity );
            Destroy(buff.gameObject);
        }

        public Buff AddBuff(Buff buffToAdd, string sourceId = null, float lifeTime = 0.0f) {
            // if it is a single instance buff (i.e. only one per entity, so poison, bleeding etc), check to see if we have
            // one active already - in which case, don't add but call onApply again
            if (buffToAdd.SingleInstanceBuff) {
                // Matches by Id against active buffs only, so a copy still in the queue is not
                // found and a second one may be added.
                var buff = activeBuffs.Find(x => x.buffObject.Id == buffToAdd.Id);
                if (buff != null) {
                    buff.buffObject.OnApply(entity);
                    // Returns null when an existing buff was reapplied, so callers cannot
                    // customise it.
                    return null;
                }
            }

            var buffInstance = buffToAdd.Spawn(buffsRoot);

            // A lifeTime of zero keeps the Lifetime set on the buff asset.
            if (lifeTime != 0)
            {
                buffInstance.Lifetime = lifeTime;
            }
            
            var br = new BuffRecord(buffInstance, sourceId);
            queuedBuffs.Add( br );  // burst any damage etc prior to the normal "Add" - let the hit finish...
            return buffInstance;
        }

        /// <summary>
        /// The customise callback runs only for newly created instances, not for a reapplied
        /// single-instance buff.
        /// </summary>
        public void AddAndCustomizeBuff(Buff buffToAdd, CustomizeBuff customize, float lifeTime = 0.0f) {
            // Add the buff
            var buff = AddBuff( buffToAdd, null, lifeTime);
            if ( buff ) {
                customize.Invoke(buff);
            }
        }

        // Specify source so can remove a group of buffs at the same time if needed
        public void RemoveBuffsFromSource(string sourceId)
        {
            // Tough call - on one hand we wait for the add to be processed, on the other might not add now at all...
            // the safe option is to check all buffs twice (more processing) but safer bet... 
            foreach ( var buffObject in activeBuffs )
            {
                // Buffs added with a null source match a null sourceId here, so passing null
                // removes all of them.
                if ( buffObject.sourceId == sourceId )
                {
                    buffObject.KillOnNextUpdate = true;
                }
            }
            foreach ( var buffObject in queuedBuffs )
            {
                if ( buffObject.sourceId == sourceId )
                {
                    buffObject.KillOnNextUpdate = true;
                }
            }
        }
        /// <summary>
        /// Removed buff by SPECIFIC ID - i.e. using ID of the buff, rather than the Source (so if more than one lets remove all...)
        /// </summary>
        /// <param name="buffId"></param>
        public void RemoveBuff( string buffId )
        {
            // Tough call - on one hand we wait for the add to be processed, on the other might not add now at all...
            // the safe option is to check all buffs twice (more processing) but safer bet... 
            foreach ( var buffObject in activeBuffs )
            {
                // Only the first matching buff not already marked is flagged per list, so repeated
                // calls remove further copies one at a time.
                if ( buffObject.buffObject.Id == buffId && !buffObject.KillOnNextUpdate )
                {
                    buffObject.KillOnNextUpdate = true;
                    break;          // can only have the one!
                }
            }
            foreach ( var buffObject in queuedBuffs )
            {
                if ( buffObject.buffObject.Id == buffId && !buffObject.KillOnNextUpdate )
                {
                    buffObject.KillOnNextUpdate = true;
                    break;          //can only have the one!
                }
            }
        }
        
        /// <summary>
        /// Check if the specified buff instance id can be found
        /// </summary>
        /// <param name="buffId"></param>
        /// <returns></returns>
        public bool HasBuff( string buffId )
        {
            // Only active buffs are checked; one added this frame is still queued and is not
            // reported.
            return ( activeBuffs.Find(x => x.buffObject.Id == buffId ) != null );
        }
        
        /// <summary>
        /// Similar to source, but usually specific to entity - this method removes all non-permanent buffs
        /// </summary>
        public void RemoveAllActiveBuffs()
        {
            foreach (var buffObject in activeBuffs)
            {
                // Permanent buffs survive this call; queued buffs are not touched.
                if ( buffObject.buffObject.EffectType != EffectType.EffectTypePermanent)
                {
                    buffObject.KillOnNextUpdate = true;
                }
            }
        }

        public ReadOnlyCollection<BuffRecord> GetActiveBuffs()
        {
            return activeBuffs.AsReadOnly();
        }
    }
}
