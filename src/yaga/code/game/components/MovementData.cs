/*
 * Turns an entity's input direction into facing and speed, then moves the entity. Callers set
 * InputDirection, then ComputeFacing turns Facing toward it and ComputeDesiredSpeed samples the
 * active speed curve. Each Update and FixedUpdate derives FinalSpeed from DesiredSpeed and applies
 * it: through the velocity when a Rigidbody2D exists, or by moving the transform otherwise. A
 * combat move can override the curve and turning settings, and Reset restores the values captured
 * in Start.
 */
using System;
using yaga.code.game.behaviours;
using yaga.code.game.combat.datatypes;

namespace yaga.code.game.components
{
    using engine;
    using utils;
    using UnityEngine;

    public class MovementData : YagaComponent
    {
        public bool PushableByTouch = true;
        public bool LookAtEnabled;
        
        public ScaledCurve SpeedCurve;
        private ScaledCurve OverridingSpeedCurve;
        private ScaledCurve IdentityCurve;

        public float Weight;
        public bool AutoAim;
        public float AnimationTranslationFlag;
        public float SpeedVariationRange;
        public float TurnRateMultiplier;

        public Vector2 InputDirection;
        public Vector2 DesiredSpeed;
        public Vector2 FinalSpeed;
        public Vector2 LastFrameSpeed;
        public float InstantTurnAngle = 45f;

        /// <summary>
        /// An override set by SetCombatMoveSpeed or NullifySpeed takes precedence over SpeedCurve
        /// until Reset clears it.
        /// </summary>
        public ScaledCurve CurrentCurve { get { return OverridingSpeedCurve != null ? OverridingSpeedCurve : SpeedCurve; } }

        bool InitialLookAtEnabled;
        float InitialTurnRateMultiplier;
        float InitialInstantTurnAngle;
        bool InitialAutoAim;

        public Vector2 Facing = Vector2.right;
        /// <summary>
        /// 2π radians per second, so a TurnRateMultiplier of 1 turns 360 degrees per second.
        /// </summary>
        public readonly float TurnRateBase = 2 * Mathf.PI;

        float movementTime;
        float speedVariation;

        private Rigidbody2D myRigidBody;

        Entity myEntity;

        public void SetSpeed(float value)
        {
            SpeedCurve.Scale = value;
        }

        public void SetWeight(float value)
        {
            Weight = value;
        }

        /// <summary>
        /// Samples the curve at the time spent moving and adds this entity's speedVariation unless
        /// the curve gives 0, then shrinks the vertical part. For example, value 3, variation 0.2
        /// and Facing (0, 1) give (0, 2.24). Time advances after sampling, so the first call reads
        /// the curve at time 0.
        /// </summary>
        public void ComputeDesiredSpeed()
        {
            float value = CurrentCurve.GetValue(movementTime, InputDirection);
            Vector2 speed = Facing * (value != 0 ? value + speedVariation : 0);
            speed.y = speed.y * Constants.Isometric.IsometricVerticalRatio;
            movementTime += YagaTime.GetElapsedGameTime(myEntity);
            DesiredSpeed = speed;
        }

        public void SetDesiredSpeed(Vector2 speed)
        {
            DesiredSpeed = speed;
        }

        public void ResetDesiredSpeed()
        {
            DesiredSpeed = Vector2.zero;
            movementTime = 0;
        }

        public void ComputeFinalSpeed()
        {
            // AnimationTranslationFlag is set to 0 in Start and Reset, so FinalSpeed stays zero
            // until something sets the flag.
            FinalSpeed = DesiredSpeed * AnimationTranslationFlag;
        }

        public void ForceFacing(Vector2 facing, bool ignoreUpDown = false)
        {
            Facing = facing;
            var playback = GetComponent<AnimationPlayback>();
            if (playback)
            {
                playback.UpdateFacing(true, ignoreUpDown);
            }
        }

        public void ComputeFacing(bool force = false)
        {
            Facing = GetFacing(force);
        }

        public Vector2 GetFacing(bool force = false)
        {
            
            float elapsed = YagaTime.GetElapsedGameTime(myEntity);
            
            float currAngle = Mathf.Rad2Deg * Mathf.Atan2(Facing.y, Facing.x);
            float desiredAngle = Mathf.Rad2Deg * Mathf.Atan2(InputDirection.y, InputDirection.x);

            // Angles are compared in degrees without wrapping, so 170 and -170 differ by 340 and
            // snap at once. The same happens for any gap above InstantTurnAngle or for a forced
            // call. A zero InputDirection gives a target angle of 0, which is facing right.
            if (Mathf.Abs(currAngle - desiredAngle) > InstantTurnAngle || force)
            {
                currAngle = desiredAngle;
            }

            // The step is in degrees: a multiplier of 1 and 0.1 seconds elapsed allow 36 degrees
            // toward the input. The result is converted back to radians for Cos and Sin, which are
            // rounded to three decimals before normalizing.
            float deltaAngle = Mathf.Rad2Deg * TurnRateMultiplier * TurnRateBase * elapsed;
            currAngle = Mathf.Deg2Rad * Mathf.MoveTowardsAngle(currAngle, desiredAngle, deltaAngle);

            var result = new Vector2((float) Math.Round(Mathf.Cos(currAngle), 3),
                (float) Math.Round(Mathf.Sin(currAngle), 3));
            return result.normalized;
        }

        /// <summary>
        /// A zero Facing falls back to right, since it would give no direction. The Initial values
        /// recorded here are what Reset restores. speedVariation is drawn once per instance,
        /// between -SpeedVariationRange and +SpeedVariationRange.
        /// </summary>
        private void Start()
        {
            Facing = Facing == Vector2.zero ? Vector2.right : Facing;
            InitialAutoAim = AutoAim;
            InitialLookAtEnabled = LookAtEnabled;
            InitialTurnRateMultiplier = TurnRateMultiplier;
            OverridingSpeedCurve = null;
            InitialInstantTurnAngle = InstantTurnAngle;
            speedVariation = UnityEngine.Random.Range(-SpeedVariationRange, SpeedVariationRange);
            AnimationTranslationFlag = 0;
            IdentityCurve = new ScaledCurve();
            myRigidBody = GetComponent<Rigidbody2D>();
            myEntity = GetComponent<Entity>();
        }

        /// <summary>
        /// Restores the turning and aiming values captured in Start and clears the curve override,
        /// desired speed and movement time. SpeedCurve, Facing and InputDirection are left as they
        /// are.
        /// </summary>
        public void Reset()
        {
            LookAtEnabled = InitialLookAtEnabled;
            AutoAim = InitialAutoAim;
            TurnRateMultiplier = InitialTurnRateMultiplier;
            InstantTurnAngle = InitialInstantTurnAngle;
            DesiredSpeed = Vector2.zero;
            OverridingSpeedCurve = null;
            movementTime = 0;
            AnimationTranslationFlag = 0;
            myRigidBody = GetComponent<Rigidbody2D>();
            myEntity = GetComponent<Entity>();
        }

        public void SetCombatMoveSettings(Entity entity, CombatMoveData Settings)
        {
            TurnRateMultiplier = Settings.TurnRateMultiplier;
            LookAtEnabled = Settings.LookAtEnabled;
            InstantTurnAngle = Settings.InstantTurnAngle;
            AutoAim = Settings.AutoAim;
            // The instant turn happens only when there is some input, because a zero direction
            // would snap Facing to right.
            if (Settings.InstantTurnOnStart && InputDirection != Vector2.zero)
            {
                ComputeFacing(true);
            }
        }

        public void SetCombatMoveSpeed(ScaledCurve speed)
        {
            OverridingSpeedCurve = speed;
            ResetMoveTime();
        }

        public void NullifySpeed()
        {
            OverridingSpeedCurve = IdentityCurve;
            ResetMoveTime();
        }

        private void ResetMoveTime()
        {
            movementTime = 0;
        }
        ///// SETTERS BEGIN
        public void Copy(MovementData moveData)
        {
            // Only the speed curve reference and the instant-turn angle are copied.
            SpeedCurve = moveData.SpeedCurve;
            InstantTurnAngle = moveData.InstantTurnAngle;
        }

        public void StopMovement()
        {
            InputDirection = Vector2.zero;
            FinalSpeed = Vector2.zero;
            ResetDesiredSpeed();
        }

        /// <summary>
        /// Disabling also stops this component's Update and FixedUpdate, and turning off simulation
        /// takes the body out of physics.
        /// </summary>
        public void MovementEnable(bool enabled)
        {
            if (myRigidBody != null)
            {
                myRigidBody.simulated = enabled;
            }

            this.enabled = enabled;
        }

        public void ForceSetPosition(Vector3 position)
        {
            if (myRigidBody != null)
            {
                // Rigidbody2D.position is a Vector2, so the argument's z is dropped in this branch
                // but kept in the transform branch.
                myRigidBody.position = position;
            }
            else
            {
                transform.position = position;
            }
        }
        ///// SETTERS END

        void Update()
        {
            ComputeFinalSpeed();
            if (myRigidBody == null)
            {
                // Without a Rigidbody2D, the transform moves by FinalSpeed times the elapsed game
                // time. With one, FixedUpdate sets the velocity instead.
                var elapsed = YagaTime.GetElapsedGameTime(myEntity);
                transform.position += (Vector3) FinalSpeed * elapsed;
            }
        }

        void FixedUpdate()
        {
            ComputeFinalSpeed();
            if (myRigidBody != null)
            {
                myRigidBody.velocity = FinalSpeed * YagaTime.CurrentGameplayTimeScale;
            }
        }
    }
}
