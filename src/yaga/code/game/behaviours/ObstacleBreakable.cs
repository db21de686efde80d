using System.Collections.Generic;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game.audio;
using yaga.code.game.combat.datatypes;
using yaga.code.game.utils;
using UnityEngine;

namespace yaga.code.game.behaviours
{
    /// <summary>
    /// An obstacle that can be breaken by certain weapons and certain amounts of damage.
    /// </summary>
    public class ObstacleBreakable : YagaBehaviour
    {
        /// <summary>
        /// VFX that are spawned when the obstacle is destroyed.
        /// </summary>
        public GameObject VFX;

        /// <summary>
        /// In case you only want to destroy the obstacle with a certain weapon
        /// or variant like purple lightning bolts.
        /// </summary>
        public WeaponUsed WeaponVulnerability;

        private List<GameObject> vfxs;
        private CharacterStats stats;
        protected Collider2D ObstacleCollider;

        /// <summary>
        /// GetReferences calls AddVFXAndPreload directly, so VFX must be assigned or the pool call
        /// fails. Subclasses can add more effects through the same helper.
        /// </summary>
        public override void GetReferences()
        {
            base.GetReferences();
            ObstacleCollider = GetComponent<Collider2D>();
            stats = GetComponent<CharacterStats>();
            AddVFXAndPreload(VFX);
        }

        protected void AddVFXAndPreload(GameObject vfx)
        {
            if (vfxs == null)
            {
                vfxs = new List<GameObject>();
            }
            vfxs.Add(vfx);
            // Three instances are pooled up front so that the destroy spawn can reuse them.
            vfx.CreatePool(3);
        }

        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            base.OnSelfEvent(eventId, eventArgs);

            if (eventId == EventNames.HIT_RESULTS)
            {
                OnHit(eventArgs as HitResultsEventArgs);
            }
            if (eventId == EventNames.DESTROY_OBSTACLE)
            {
                DestroyObstacle();
            }
        }

        /// <summary>
        /// Bounds are read before Recycle so that listeners get the collider area the obstacle
        /// occupied. The event is persistent, so later listeners can still process it.
        /// </summary>
        protected virtual void DestroyObstacle()
        {
            if (vfxs != null)
            {
                foreach (var vfx in vfxs)
                {
                    vfx.Spawn(transform.position);
                }
            }
            Globals.Instance.Events.PostPersistentEvent(EventNames.ON_OBSTACLE_DESTROYED, new ObstacleColliderBoundsEventArgs() { ColliderBounds = ObstacleCollider.bounds });
            gameObject.Recycle();
        }

        /// <summary>
        /// With WeaponUsedUndefined as the vulnerability, hits never break the obstacle; it then breaks only
        /// through DESTROY_OBSTACLE. Otherwise only a damaging hit from the matching weapon kills
        /// it, and only when CharacterStats exists.
        /// </summary>
        protected virtual void OnHit(HitResultsEventArgs args)
        {
            if (WeaponVulnerability == WeaponUsed.WeaponUsedUndefined)
            {
                return;
            }
            HitResultsEventArgs hitArgs = args;
            if (args.DamageGiven > 0 && stats && hitArgs.WeaponUsed == WeaponVulnerability)
            {
                stats.ForceKillEnemy();
            }
        }
    }
}
