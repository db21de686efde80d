using System.Collections.Generic;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.buffs;
using yaga.code.game.combat.damagereffects;
using yaga.code.game.combat.damagers;
using yaga.code.game.components;
using yaga.code.game.components.attackdata;
using yaga.code.game.enums;
using yaga.code.game.events;
using yaga.code.game.utils;

namespace yaga.code.game.combat.datatypes {
    
    [RequireComponent(typeof(AttackData))]
    public abstract class DamagerAttackScript : YagaBehaviour
    {
        /// <summary>  Is the root attack data reference, is required to have it configured. </summary>
        [HideInInspector] public AttackData AttackData;
        
        /// <summary>  Attack data or general behaviour will ask for this property in Fixed update. Allows the attack to go towards the target, look for target with AttackData ref. </summary>
        protected bool   MoveWithSource;
        
        /// <summary>  The offset of the attack position, so, not where check if the gameobject is active, but where the physical part of the attack should be. </summary>
        protected Vector2 Offset;
        
        /// <summary> If the attack is configured to run several time, this value will make a division, so, it will deal a part of the damage per attack, not everything in a single hit. </summary>
        protected float nrDamagersOnHit;

        /// <summary>  Controls if the Damager can or not hit entities depending if they have the tags that are being defined here. </summary>
        protected bool         FilterHitWithTags;
        
        /// <summary>  Has the list of tags that are affected by the Filter Hit With Tags field. </summary>
        protected TagList       FilterTagList;
        
        /// <summary>  Is the SO with the damage values, that shouldn't be changed but used by the Damager to instantiate. </summary>
        protected AttackValues damageValues;
        
        /// <summary>  Is the list of effects that will be applied to the attack and instantiate the damage values effects,  </summary>
        protected List<DamagerEffect> damagerEffects;
        
        /// <summary>  Is a control of pierce behaviours, so, if the damager shouldn't disable after the first hit, it hit and a bit later will hit the same target,
        /// so, this collision hit memory will block this behaviour and allow the continue of the event. </summary>
        protected CollisionHitMemory collisionHitMemory;
        
        /// <summary> Just controls if the attack has hit at least one thing to decide if will post the miss event or not. </summary>
        protected bool hitSomething;
        
        /// <summary> Has the sound to be used when the damager hits any valid target </summary>
        protected string OnHitSoundID;
        
        protected CombatMoveInstanceData instanceData;
        
        protected List<Buff> OnHitBuffs;
        protected CharacterStats charStats;

        private List<DamagerEffect> instancedDamagerEffects = new List<DamagerEffect>();

        protected bool RotateTowardsAttackData = true;

        protected float CollisionListTimeToForget = 1f;
        
        public CollisionHitMemory CollisionHitMemory => collisionHitMemory;
        /// <summary>
        /// SetProperties must run after GetReferences, because it writes into the collision memory
        /// that GetReferences creates.
        /// </summary>
        public virtual void SetProperties(DamagerData data, AttackValues damageValues, CombatMoveInstanceData instanceData = default, float nrDamagersOnHit = 1f) {
            this.instanceData             = instanceData;
            this.damageValues      = damageValues;
            MoveWithSource         = data.MoveWithSource;
            RotateTowardsAttackData = data.RotateTowardsAttackData;
            CollisionListTimeToForget = data.CollisionListTimeToForget;
            Offset                 = data.Offset;
            OnHitSoundID           = data.OnHitSoundID;
            this.nrDamagersOnHit   = nrDamagersOnHit;
            OnHitBuffs             = data.OnHitBuffs;
            FilterHitWithTags      = data.FilterHitWithTags;
            FilterTagList          = data.FilterTagList;
            
            // This copies the forget time from the damager data into the memory, so a target can
            // be hit again once that time has passed.
            collisionHitMemory.SetProperties(CollisionListTimeToForget, 1f);
        }
        
        /// <summary> In some situations, some flag should be cleared to not block the progress, so, do it externally and just clear the collision memory to allow more hits on the same target.  </summary>
        public void ClearCollisionMemory() {
            collisionHitMemory.Clear();
        }

        public void UpdateTimeToForget(float timeToForget) {
            collisionHitMemory.TimeToForget = timeToForget;
        }

        /// <summary>
        /// The effect list and the collision memory are created here. Every other method assumes
        /// they are not null.
        /// </summary>
        public override void GetReferences() {
            AttackData = GetComponent<AttackData>(); 
            damagerEffects = new List<DamagerEffect>();
            collisionHitMemory = new CollisionHitMemory();
        }
        
        public override void OnFixedUpdate()
        {
            base.OnFixedUpdate();
        }

        public override void OnUpdate() {
            // The memory counts time on the source entity's game clock, so slowed time also delays
            // when a target may be hit again.
            collisionHitMemory.Update(YagaTime.GetElapsedGameTime(AttackData.SourceEntity));
            if (MoveWithSource && AttackData.SourceEntity != null) {
                var o = Offset;
                // The x offset is mirrored by the sign of the source's x scale, so the hitbox
                // stays in front of a flipped entity.
                o.x *= Mathf.Sign(AttackData.SourceEntity.transform.localScale.x);
                transform.position = AttackData.SourceEntity.transform.position + (Vector3) o;
            }
            
            TryRotateTowardsAttackData();
        }
        
        protected virtual void OnFinished(bool destroy = true) {
            // A Miss result is posted only when nothing was hit during the damager's life.
            if (!hitSomething) PostDamagerEvent(AttackResult.Miss);
            
            if (destroy && gameObject != null) gameObject.Recycle();
        }
        public override void OnDestroy()
        {
            base.OnDestroy();
            // Destroy goes through OnFinished without recycling, so a pending Miss is still
            // reported on the object being destroyed.
            OnFinished(false);
        }

        public override void Initialize()
        {
            // Recycled damagers are reused, so the hit flag and the collision memory must be
            // cleared on every start.
            hitSomething = false;
            collisionHitMemory.Clear();
        }
        
        /// <summary>
        /// Take the damagers effect list and add the OnHitEffect that are into the Damage Values scriptable object.
        /// </summary>
        protected void AddOnHitEffects()
        {
            // A fresh instance is built on each hit and filled with every on-hit effect group.
            // OnHit destroys it again.
            var onHitEffects = ScriptableObject.CreateInstance<DamagerOnHitEffects>();
            foreach (var effect in damageValues.OnHitEffects)
            {
                onHitEffects.OnHitEffects.Combine(effect);
            }
            damagerEffects.Add(onHitEffects);
            instancedDamagerEffects.Add(onHitEffects);
        }

        protected void AddOnHitBuffs(Entity hitEntity) {
            var hitEntityState = hitEntity.GetComponent<CharacterState>();
            // A target that is dodging, or that has no CharacterState, gets no buffs.
            if(hitEntityState == null || hitEntityState.HasActiveState(LifecycleState.Dodging))
                return;
            
            
            var buffHolder = hitEntity.GetComponent<BuffHolder>();
            if (buffHolder)
            {
                foreach (var buff in OnHitBuffs)
                {
                    buffHolder.AddBuff(buff);
                }
            }
        }
        
        /// <summary>
        /// Re-inforce the damage values added in the scriptable objects.
        /// This will add the damage, stun and pushback if necessary inside the base class and allow the update (without the need of changing code in children base classes)
        /// </summary>
        protected void AddDamagerEffects()
        {
            // Damage, stun and pushback effects are added only when their value is above zero.
            // These instances are destroyed after the hit.
            if (damageValues.ComputedDamage > 0) {
                var dealDamage = ScriptableObject.CreateInstance<DamagerDealDamage>();
                damagerEffects.Add(dealDamage);
                instancedDamagerEffects.Add(dealDamage);
            }

            if (damageValues.StunDuration > 0) {
                var stunEffect = ScriptableObject.CreateInstance<DamagerStun>();
                damagerEffects.Add(stunEffect);
                instancedDamagerEffects.Add(stunEffect);
            }

            if (damageValues.PushbackDistance > 0) {
                var pushbackEffect = ScriptableObject.CreateInstance<DamagerPushback>();
                damagerEffects.Add(pushbackEffect);
                instancedDamagerEffects.Add(pushbackEffect);
            }
            
            // Shared effects from the attack values are added to the list but are never tracked
            // for destruction.
            damagerEffects.AddRange(damageValues.DamagerEffects);
        }
        
        /// <summary>
        /// Setup the keys of the attack that are going to be used by the collider and the move rule. This also call the OnSetProperties
        /// </summary>
        /// <param name="source">is the entity, no matter of being ivan or not, is which handle and controls the attack</param>
        /// <param name="combatMoveSettings">is the scriptable object with the saved attack combat move values, the ones that are composed before changing the data with the player level changes.</param>
        /// <param name="direction">It's the direction of the attack and is very likely to be the directional attack of the entity if the attack is staying in front of the entity always</param>
        /// <param name="targetMask">is the layer of the target that this attack should affect, very likely to be an enemy or Ivan.</param>
        public virtual void Configure(Entity source, CombatMoveData combatMoveSettings, Vector2 direction, LayerMask targetMask, Transform moveTarget = null) {
            AttackData.Configure(source, combatMoveSettings, direction, targetMask, moveTarget);
            charStats = source != null ? source.GetComponent<CharacterStats>() : null;

            // The luck factor is applied only to moves that actually cost luck.
            if (combatMoveSettings.LuckCost > 0) {
                ApplyLuckFactor(damageValues.LuckFactor);
            }
            
            TryRotateTowardsAttackData();
            OnAttackConfigured();
        }
        
        /// <summary> Inheritance class way of dealing with the source properties of each inherited class, like range, critical and performing the luck cost up, with all the specific variables in damage values.  </summary>
        protected virtual void OnAttackConfigured() { }
        
        /// <summary>
        /// Moves the SpriteTransform in the parent container to the right attack direction
        /// </summary>
        protected void TryRotateTowardsAttackData()
        {
            if (RotateTowardsAttackData) {
                float angle = Mathf.Atan2(AttackData.Direction.y, AttackData.Direction.x) * Mathf.Rad2Deg;
                // The rotation is reset first, so the angle is absolute rather than added to the
                // last one. For example, a direction of (0,1) gives 90 degrees.
                transform.rotation = Quaternion.identity;
                transform.Rotate(transform.forward, angle);
            }
        }
        
        /// <summary> This is called if the attack has the cost of luck and it's different than zero, so, because we are changing the values of the damage values it must invoke this function and use the luck factor from the damage values scriptable object  </summary>
        protected virtual void ApplyLuckFactor(float luckFactor) { }

        protected bool IsValidColliderHit(RaycastHit2D hit, out Entity other) {
            return IsValidColliderHit(hit.collider, out other);
        }
        
        /// <summary>
        /// This function is used when OnTriggerEnter is used, with time destroyed circles and other static attacks like that,
        /// the ones that don't have movement but deal with collisions and collision memory.
        /// </summary>
        /// <param name="hit">is the collider that has hitted this gameobject</param>
        /// <param name="other">is the entity reference of the hit collider, request with the entity behaviour added to the component</param>
        /// <returns></returns>
        protected virtual bool IsValidColliderHit(Collider2D hit, out Entity other) {
            other = null;
            if (hit == null) {
                return false;
            }

            // An attack never hits its own source.
            if (AttackData.SourceEntity && AttackData.SourceEntity.transform == hit.transform) {
                return false;
            }

            if (AttackData.SourceEntity) {
                var sourceState = AttackData.SourceEntity.GetComponent<CharacterState>();
                // Attacks from a dead source tagged ivan are ignored.
                if (sourceState && sourceState.HasActiveState(LifecycleState.Dead) && AttackData.SourceEntity.HasTag("ivan")) {
                    return false;
                }
            }

            // A melee move from a source tagged hammer_deflection sends projectiles back to their
            // owner instead of hitting them.
            if (AttackData.CombatMoveSettings.MeleeAttack && AttackData.SourceEntity != null && AttackData.SourceEntity.HasTag("hammer_deflection")) {
                other = hit.transform.gameObject.GetComponent<Entity>();
                if (other != null && other.HasTag("projectile")) {
                    ThrowProjectileBackToOwner(other);
                    return false;
                }
            }
            
            

            other = hit.transform.gameObject.GetComponent<Entity>();
            if (other == null) {
                return false;
            }

            // A target still in memory is skipped until it is forgotten, which stops a piercing
            // attack from hitting the same target twice.
            if (collisionHitMemory.IsRemembered(other)) {
                return false;
            }

            // A failed hit roll still remembers the target, so one swing cannot roll again on the
            // same target.
            if (charStats != null && 
                !MathHelpers.Chance01(charStats[Stat.HitChance])) {
                
                collisionHitMemory.Remember(other);
                Globals.Instance.Events.PostPersistentEvent((uint)WeaponEvents.AttackMissed);
                return false;
            }
                

            // The shield branch applies to shielded targets, unless this damager ignores shields,
            // and to targets tagged backstabed. Note the operator precedence in this condition.
            if (other.HasTag("shield") && !IgnoresShield() ||
                other.HasTag("backstabed")) {
                //vector from attack to entity hit
                var delta = transform.position - other.transform.position;
                var entityFacing = other.GetComponent<MovementData>();
                // The angle is measured between the target's facing and the direction toward the
                // attack. Smaller angles mean the target faces the attack.
                var angle = Vector2.Angle(delta.normalized, entityFacing.Facing.normalized);
                Debug.Log("Shield Hit Angle: " + angle);
                //use the angle to see if the entity hit was facing the attack
                if (angle < AttackData.CombatMoveSettings.ShieldDeflectionAngles) {
                    OnHitShield(other);
                    collisionHitMemory.Remember(other);
                    return false;
                }
            }

            // Targets filtered out by tags are not remembered, so they are checked again on the
            // next contact.
            if (FilterHitWithTags && !other.HasAllTags(FilterTagList)) {
                return false;
            }

            // Every target that passes all checks is remembered before it is reported as valid.
            collisionHitMemory.Remember(other);
            return true;
        }

        protected virtual bool IgnoresShield() {
            return false;
        }

        protected virtual void OnHitShield(Entity owner) {
            if (owner.HasTag("ivan")) {
                Globals.Instance.Events.PostPersistentEvent((uint)IvansEvents.IvansShieldWasHit, new IvansShieldWasHitEventArgs() {
                    Attacker  = AttackData.SourceEntity,
                    AttackData = AttackData
                });
                YagaAudioHelper.TryPlaySoundWithID("event:/ivan/weapons/shield_impact", owner.gameObject);
            }

            owner.PostSelfEvent((uint)MovementEvents.MovementEnd);
            // A shield block pushes the defender back a fixed 0.25 units, weighted by this
            // attack's weight.
            owner.PostSelfEvent((uint)EntityEvents.Pushback, new PushbackEventArgs() {
                Distance = 0.25f,
                PusherPosition = transform.position,
                PushbackCurve = Globals.Instance.GameFeelTweakables.PushbackCurve,
                PusherWeight = damageValues.AttackWeight
            });

            GetPointOfContactAndDirection(owner, out var direction, out var pointOfContact, AttackData.TargetMask);
            // Shield impacts report zero damage and set IsShieldImpact.
            Globals.Instance.Events.PostPersistentEvent((uint)CombatEvents.HitResults, new HitResultsEventArgs() {
                Attacker = AttackData.SourceEntity,
                Defender = owner,
                DamageTaken = 0,
                PointOfContact = pointOfContact,
                DirectionOfAttack = direction,
                IsShieldImpact = true
            });
        }

        /// <summary>
        /// It applies the damager effects of the Damager attack, plus the on hit effects of that attack, as the effects are not persistent,
        /// they are deleted after being used.
        /// It also applies the On Hit Buffs configured.
        /// This function is called on the collider hit and is always used by duplicated functions like this:
        ///  -- if (wasValid) {
        ///  --    OnHit(other, direction);
        /// </summary>
        /// <param name="other">The ENTITY in the game (the Behaviour Entity of the hitted collider..) that is being hitted toe me</param>
        /// <param name="direction">The Vector2 with the floating magnitude of the direction of the attack</param>
        protected virtual void OnHit(Entity other, Vector2 direction) {
            if (other == null) {
                return;
            }

            // Order matters here. The effect lists are built for this hit only and emptied
            // afterwards, so every hit adds them again.
            YagaAudioHelper.TryPlaySoundWithID(OnHitSoundID, other.gameObject);
            AddOnHitBuffs(other);
            AddDamagerEffects();
            AddOnHitEffects();

            // Targets on the EnvironmentBox layer get sounds and buffs but no effects.
            if (other.gameObject.layer != LayerMask.NameToLayer("EnvironmentBox")) {
                foreach (var effect in damagerEffects) {
                    effect.Apply(other, AttackData, direction, damageValues);
                }
            }
            
            damagerEffects.Clear();
            foreach (var effect in instancedDamagerEffects) {
                UnityEngine.Object.Destroy(effect);
            }
            instancedDamagerEffects.Clear();

            // The Hit result is posted only once per damager life, carrying the tags of the first
            // target hit.
            if (!hitSomething) {
                hitSomething = true;
                PostDamagerEvent(AttackResult.Hit, other.Tags);
            }
        }

        protected void PostDamagerEvent(AttackResult result, TagList targetTags = null) {
            var source = AttackData.SourceEntity;
            // Results are dropped when the source entity is gone.
            if (source == null) {
                return;
            }

            source.PostSelfEvent((uint)CombatEvents.AttackResult, new AttackResultEventArgs() {
                Result     = result,
                OwnerName  = AttackData.SourceEntity.EntityName,
                CombatMove = AttackData.CombatMoveSettings.Name,
                TargetTags = targetTags
            });
        }
        
        /// <summary>  Retrieve the point of contact from the direction of the transform of this attack to the objective so the pointOfContact and the vector directions are calculated from this position of the attack, so we can use it to rotate the ATTACK. </summary>
        /// <param name="other">is the reference of the Entity object from a outside collider, that's the received target.</param>
        /// <param name="dir">returns the direction value of the hit, the attack DIRECTION, the visual(art) direction, results may vary from the one in AttackData, as we send the one here to the attack description and is the on we should use, appart from the AttackData..</param>
        /// <param name="pointOfContact">returns the point of contact of the attack, so the move should be recalculated towards this point and not the direction or the AttackData one, as they vary and especialy the point of contact THE point calculated here is made using and RayCast between the position of the entity and the Target layer chosen (where this->transform is asked)</param>
        /// <param name="layer">Because we are using one RayCast we must send the layermask of the target, so the attack should tell the Defender script the layer it HITTED, so, we are storing the DefenderLayermask after every success find between the Attacker and the Defender.</param>
        protected void GetPointOfContactAndDirection(Entity other, out Vector2 dir, out Vector2 pointOfContact, LayerMask layer = default) {
            var transformPosition = transform.position;
            YagaPhysics.GetPointOfContact(transformPosition, other, layer, out dir, out pointOfContact);
            // The point is stored on AttackData as a side effect, so later readers see the last
            // contact point.
            AttackData.PointOfContact = pointOfContact;
        }

        protected void ThrowProjectileBackToOwner(Entity projectile) {
            var projectileBehaviour = projectile.GetComponent<DMG_Projectile>();
            projectileBehaviour.ThrowBackToOwner(AttackData.SourceEntity);
        }


        public void AddToCriticalChanceValue(float deltaCrit) {
            var newCritValue = damageValues.CriticalChance + deltaCrit;
            // Crit chance is clamped to the 0–100 range. For example, 95 + 10 is stored as 100.
            // This changes the shared values object.
            damageValues.CriticalChance = Mathf.Clamp(newCritValue, 0, 100);
        }
    }
    
}
