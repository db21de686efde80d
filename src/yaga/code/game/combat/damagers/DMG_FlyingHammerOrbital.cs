/*
 * Flying hammer variant that circles its thrower on an ellipse instead of flying straight. At
 * flight setup it picks a turning sign from the thrower's facing and records the thrower's
 * position. Each update, after the base state update, it advances the hammer's angle around the
 * thrower by a step tied inversely to the current speed and places it on the ellipse. It then adds
 * the thrower's movement since the last update.
 */
using yaga.code.game.combat.datatypes;
using yaga.code.game.components;
using UnityEngine;

namespace yaga.code.game.combat.damagers
{
    class DMG_FlyingHammerOrbital : DMG_FlyingHammer
    {
        /// <summary>
        /// Filter for 90º or -90º.
        /// </summary>
        float flightDir; //filter for 90º or -90º.

        /// <summary>
        /// MagicHammerOrbitalRadius
        /// </summary>
        float radius;
        Vector3 lastFramePlayerPos;
        AnimationCurve orbitSpeed;
        
        public override void SetProperties(DamagerData data, AttackValues damageValues, CombatMoveInstanceData instanceData, float entityNrAttacks)
        {
            base.SetProperties(data, damageValues, instanceData, entityNrAttacks);

            radius = data.MagicHammerOrbitalRadius;
            orbitSpeed = data.MagicHammerOrbitalSpeed;
            // SetupInitialFlightData also sets the forget time, to 0.05, so whichever of the two
            // runs last decides the value.
            UpdateTimeToForget(data.MagicHammerOrbitalTimeToForget);
        }

        public override void SetupInitialFlightData()
        {
            base.SetupInitialFlightData();

            MovementData sourceMovement = AttackData.SourceEntity.GetComponent<MovementData>();

            Vector2 characterDir = sourceMovement.Facing;
            float sinDir = Mathf.Sign((Mathf.Atan2(characterDir.y, characterDir.x)));
            float objectiveSign = Mathf.Sign(characterDir.x);
            // Example: facing (1,1) gives 1·1 = 1, facing (-1,1) gives 1·-1 = -1, facing (1,-1)
            // gives -1, and facing (-1,-1) gives 1.
            flightDir = Mathf.Sign(sinDir * objectiveSign);


            lastFramePlayerPos = AttackData.SourceEntity.transform.position;

            UpdateTimeToForget(0.05f);
        }

        protected override void UpdateDirectionAndSpeed()
        {
            base.UpdateDirectionAndSpeed(); 
            HandleOrbitMovement();
            UpdateHammerDisplacementFromSource();
        }

        private void UpdateHammerDisplacementFromSource()
        {
            //Move the hammer along with the player
            Vector3 currentPos = AttackData.SourceEntity.transform.position;
            // The thrower's movement since the last update is added to the hammer's position.
            Vector3 displacement = currentPos - lastFramePlayerPos;
            transform.position += displacement; 
            lastFramePlayerPos = currentPos;
        }

        private void HandleOrbitMovement()
        {
            Vector3 playerPos = AttackData.SourceEntity.transform.position;
            float angle = 0.0f;
            // While moving, the angle is taken from the hammer's current offset to the thrower; at
            // speed 0 it falls back to the state's direction.
            if (state.CurrentSpeed != 0)
            {
                Vector3 currentThrowDir = transform.position - playerPos;
                angle = Mathf.Atan2(currentThrowDir.y, currentThrowDir.x);
            }
            else
            {
                angle = Mathf.Atan2(state.Direction.y, state.Direction.x);
            }

            //Apply changes
            float newAngle = angle + flightDir / state.CurrentSpeed;
            // Scaling y by 0.7 flattens the circle into an ellipse, for example radius 2 gives a
            // vertical reach of 1.4.
            float ellipsisFactor = 0.7f;
            var pos = new Vector2
            {
                x = Mathf.Cos(newAngle) * radius,
                y = Mathf.Sin(newAngle) * radius * ellipsisFactor
            };

            pos += (Vector2)playerPos;
            // Only x and y are replaced; the hammer keeps its z.
            transform.position = new Vector3(pos.x, pos.y, transform.position.z);
        }
    }
}
