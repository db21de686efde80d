/*
 * Runs a grappling hook projectile that flies out from its launch point, comes back, and draws a
 * chain behind it. SetProperties copies the outgoing and return speed curves and the chain width
 * from DamagerData. SetupInitialFlightData then records the launch point, the aim and the body
 * child, and spawns the chain mesh. Each OnUpdate samples the active curve at the time since
 * launch to set the velocity, turns back once that speed reaches zero, steers toward the launch
 * point while returning, and finishes within CatchDistance of it. An enemy hit fires
 * OnTargetReached and drags that entity along with the hook until the hook is caught.
 */
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.combat.datatypes;
using yaga.code.game.effects;
using yaga.code.game.utils;
using UnityEngine;

namespace yaga.code.game.combat.damagers
{
    class DMG_ChortHook : DMG_Projectile
    {
        public HookReturnedHandler OnHookReturned;
        public HookGotEntityHandler OnTargetReached;
        public GameObject ChainMeshPrefab;

        /// <summary>
        /// Set when an enemy is hit. While targetEntityBeingPulled is true, this entity's position
        /// is overwritten with the hook's position on every update.
        /// </summary>
        [HideInInspector]
        public Entity TargetEntity;

        private Transform body;
        private ChainMesh chainMesh;
        private AnimationCurve outgoingSpeedCurve;
        private AnimationCurve returnSpeedCurve;

        private float chainWidth;
        private Vector2 chainHandOffset;
        /// <summary>
        /// Measured from OriginalPosition, the fixed launch point, not from where the source entity
        /// currently stands.
        /// </summary>
        private const float CatchDistance = 0.5f;
        private Vector2 OriginalPosition;


        /// <summary>
        /// Reset to 1 in Initialize and never changed in this class, so it only scales the curve
        /// value by 1.
        /// </summary>
        private float speedMultiplier;
        private float currentSpeed;
        private float elapsedTime;
        private Vector2 direction;
        private bool isReturning;
        private bool targetEntityBeingPulled;

        public override void SetProperties(DamagerData data, AttackValues damageValues, CombatMoveInstanceData instanceData, float entityNrAttack)
        {
            outgoingSpeedCurve = data.GrapplingHookOutgoingSpeed;
            returnSpeedCurve = data.GrapplingHookReturnSpeed;
            chainWidth = data.GrapplingHookChainWidth;
            chainHandOffset = data.GrapplingHookChainHandOffset;

            base.SetProperties(data, damageValues, instanceData, entityNrAttack);
        }

        public override void Initialize()
        {
            base.Initialize();
            elapsedTime = 0f;
            isReturning = false;
            speedMultiplier = 1f;
        }

        public override void SetupInitialFlightData()
        {
            base.SetupInitialFlightData();
            // Fixed for the whole flight: the return heading, the catch test and the chain's start
            // point are all taken from it.
            OriginalPosition = transform.position;
            direction = AttackData.Direction;
            // Expects a child named "body". UpdateChainMesh reads its local and world positions
            // every update.
            body = transform.Find("body");
            // Called before the chain is spawned so the first velocity is set from each curve's
            // value at time 0.
            UpdateSpeed();
            SpawnChainMesh();
        }


        public override void OnUpdate()
        {
            base.OnUpdate();
            // Speed is applied along the direction left by the previous update; re-aiming further
            // down only affects the next update.
            UpdateSpeed();
            UpdateTime();

            // Runs before the returning branch, so the update that turns the hook back also
            // re-aims it and can already test the catch.
            CheckReturnCondition();

            if (isReturning)
            {
                SetDirectionToSourceEntity();
                CheckCatchCondition();
            }

            UpdateChainMesh();
            if (targetEntityBeingPulled)
            {
                // The pulled entity snaps to the hook each update, so it ends up wherever the hook
                // is when it is caught.
                TargetEntity.transform.position = transform.position;
            }
        }

        private void SpawnChainMesh()
        {
            chainMesh = ChainMeshPrefab.Spawn().GetComponent<ChainMesh>();
            chainMesh.Init(chainWidth, Vector2.zero);
        }

        private void UpdateChainMesh()
        {
            // The chain starts at the launch point shifted by the body's local offset and ends at
            // the body's world position, so both ends share the body's height. Example: origin
            // (2,3) and body local (0,0.5) give a start of (2,3.5).
            chainMesh.UpdateStartEndPositions(OriginalPosition + (Vector2)body.localPosition, body.position);
        }

        protected override void OnHit(Entity other, Vector2 direction)
        {
            base.OnHit(other, direction);
            HandleEntityHit(other);
        }

        protected override void OnFinished(bool destroy = true)
        {
            // Guarded so that finishing without a spawned chain does not touch a missing mesh. The
            // chain is recycled before the base class finishes the hook.
            if (chainMesh)
            {
                chainMesh.gameObject.Recycle();
            }
            base.OnFinished(destroy);
        }

        private void HandleEntityHit(Entity other)
        {
            // The three layer tests are independent. The enemy branch excludes the source's own
            // GameObject so the hook never grabs its thrower.
            if (other.gameObject.layer == LayerMask.NameToLayer("Enemy") && other.gameObject != AttackData.SourceEntity.gameObject)
            {
                HandleHitEnemy(other);
            }
            if (other.gameObject.layer == LayerMask.NameToLayer("Environment") ||
                other.gameObject.layer == LayerMask.NameToLayer("EnvironmentBox") ||
                other.gameObject.layer == LayerMask.NameToLayer("Hitable_Environment"))
            {
                HandleHitEnvironment(other);
            }
            if (other.gameObject.layer == LayerMask.NameToLayer("Damager"))
            {
                HandleHitDamager(other);
            }
        }

        private void HandleHitDamager(Entity other)
        {
        }

        private void HandleHitEnemy(Entity other)
        {
            if (other == AttackData.SourceEntity)
            {
                return;
            }
            CharacterStats targetStats = other.GetComponent<CharacterStats>();
            CharacterStats sourceStats = AttackData.SourceEntity.GetComponent<CharacterStats>();

            // OnTargetReached is invoked directly, so it needs a subscriber before any enemy can
            // be hit.
            OnTargetReached(other);
            PullEntityToChort(other);
        }
        private void PullEntityToChort(Entity entity)
        {
            // A later enemy hit replaces TargetEntity, and only the newest target keeps being
            // moved.
            targetEntityBeingPulled = true;
            TargetEntity = entity;
            ReturnToSourceEntity();
        }

        private void HandleHitEnvironment(Entity other)
        {
        }

        public void OnMoveCanceled()
        {
            // Only an outgoing hook is turned around, so repeated cancels do not reset anything.
            if (!isReturning)
            {
                ReturnToSourceEntity();
            }
        }

        private void CheckCatchCondition()
        {
            // Example: launched at (0,0) and now at (0.3,0.2), the distance is about 0.36, which
            // is under 0.5, so the hook is caught.
            if (Vector2.Distance(OriginalPosition, transform.position) < CatchDistance)
            {
                CatchHook();
            }
        }

        private void CatchHook()
        {
            // OnFinished runs first, so OnHookReturned handlers see the chain already recycled.
            OnFinished();
            if (OnHookReturned != null)
            {
                OnHookReturned();
            }
        }

        private void CheckReturnCondition()
        {
            // An exact comparison: the return starts only when curve value times multipliers is
            // exactly 0, such as a curve key at 0 or a RangeMultiplier of 0.
            if (currentSpeed == 0 && !isReturning)
            {
                ReturnToSourceEntity();
            }
        }

        private void ReturnToSourceEntity()
        {
            isReturning = true;
            SetDirectionToSourceEntity();
        }
        private void SetDirectionToSourceEntity()
        {
            // The direction is recomputed from the current position each returning update, so the
            // hook homes on the launch point.
            direction = (OriginalPosition - (Vector2)transform.position).normalized;
        }
        private void UpdateSpeed()
        {
            AnimationCurve curveSpeed = GetCurrentCurveSpeed();
            // elapsedTime is not reset on turning back, so the return curve is read from the time
            // since launch. Example: if outgoing speed hits 0 at 0.4s, the return curve is sampled
            // from 0.4 onward.
            currentSpeed = curveSpeed.Evaluate(elapsedTime);
            // Example: a curve value of 10 with RangeMultiplier 1.5 gives speed 15 along the
            // direction.
            currentSpeed *= (speedMultiplier * damageValues.RangeMultiplier);
            Vector2 speed = currentSpeed * direction;
            movementData.AnimationTranslationFlag = 1;
            SetProjectileSpeed(speed);
        }

        private AnimationCurve GetCurrentCurveSpeed()
        {
            return !isReturning ? outgoingSpeedCurve : returnSpeedCurve;
        }

        private void UpdateTime()
        {
            Entity source = AttackData.SourceEntity;
            // Uses the source entity's game time, so any time scaling on the thrower also slows or
            // speeds the hook's curves.
            elapsedTime += source.GetElapsedGameTime();
        }

        private void AddToProCamera()
        {
            var inGameCamera = Globals.Instance.InGameCamera;
            var proCamera2D = inGameCamera.GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2D>();
            // Registers the hook's transform as an extra ProCamera2D target with full horizontal
            // and vertical influence.
            proCamera2D.AddCameraTarget(transform, 1f, 1f);
        }

        private void RemoveFromProCamera()
        {
            var inGameCamera = Globals.Instance.InGameCamera;
            var proCamera2D = inGameCamera.GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2D>();
            // Removes the hook from the camera targets with a zero transition duration.
            proCamera2D.RemoveCameraTarget(transform, 0f);
        }

        protected override bool IgnoresShield()
        {
            // Returns true for every hook, so the base class is told this damager ignores shields.
            return true;
        }

        /// <summary>
        /// Listeners receive the entity the hook grabbed.
        /// </summary>
        public delegate void HookGotEntityHandler(Entity targetEntity);
        public delegate void HookReturnedHandler();
    }
}
