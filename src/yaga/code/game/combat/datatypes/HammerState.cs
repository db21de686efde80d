/*
 * Tracks a flying hammer's current objective, which is either a fixed direction or a target
 * transform, with the speed curve and base speed that scale it over time. SetObjective installs a
 * new objective and restarts the curve, and TryCarryOn keeps the current heading. Update advances
 * the curve, re-aims at any target and recomputes speed. Priorities settle competing objectives: a
 * call below the current priority is dropped, and Update lowers the priority to -1 so the next
 * tick accepts any caller again.
 */
using yaga.code.engine;
using yaga.code.game.buffs;
using yaga.code.game.combat.datatypes;
using yaga.code.generics;
using UnityEngine;

namespace yaga.code.game.combat.datatypes
{
    public class HammerState
    {
        private float baseSpeed;
        private Vector2 direction;
        /// <summary>
        /// Fallback heading used when the computed direction is zero.
        /// </summary>
        private Vector2 lastNonZeroDirection;
        private float currentSpeed;
        private Transform target;
        private AnimationCurve speedCurve;
        private bool isReturningToOwner = false;
        private float elapsedTime = 0;
        private float timeMultiplier;
        private int currentObjectivePriority = 0;

        public Vector2 Direction => direction;
        public float CurrentSpeed => currentSpeed;
        public bool IsReturningToOwner => isReturningToOwner;

        public void SetObjective(Vector2 direction, float speed, AnimationCurve speedCurve, int priority)
        {
            // Equal priorities replace each other, so among callers of one priority the last one
            // wins.
            if (priority < currentObjectivePriority)
                return;
            
            currentObjectivePriority = priority;
            
            this.speedCurve = speedCurve;
            target = null;
            isReturningToOwner = false;
            elapsedTime = 0;
            baseSpeed = speed;
            currentSpeed = this.speedCurve.Evaluate(0) * baseSpeed;
            this.direction = direction;
            timeMultiplier = 1;
        }

        public void SetObjective(Transform target, float speed, AnimationCurve speedCurve, int priority, bool targetIsOwner = false)
        {
            if (priority < currentObjectivePriority)
                return;
            
            currentObjectivePriority = priority;
            
            // Priority is stored before this check, so an ignored owner return still blocks
            // lower-priority objectives. A second owner return does not restart the curve.
            if (targetIsOwner && isReturningToOwner)
                return;
            
            this.target = target;
            this.speedCurve = speedCurve;
            isReturningToOwner = targetIsOwner;
            elapsedTime = 0;
            baseSpeed = speed;
            // Starting speed is the curve's value at 0 times the base speed; for example, 0.5 × 10
            // = 5.
            currentSpeed = this.speedCurve.Evaluate(0) * baseSpeed;
            timeMultiplier = 1;
        }

        public void TryCarryOn(AnimationCurve speedCurve, int priority)
        {
            // Hack to clear the target memory on DMG_Flyinghammer if nothing modified the Hammer direction
            if (this.speedCurve == speedCurve)
            {
                if (target != null)
                    target = null;

                return;
            }

            // Restarts the curve from the current speed and heading. The curve's time rate is then
            // doubled whether or not SetObjective accepted the call.
            SetObjective(direction, currentSpeed, speedCurve, priority);
            timeMultiplier = 2;
        }

        public void StopMoving()
        {
            // The next Update recomputes speed from the curve, so this holds only until then.
            currentSpeed = 0;
        }

        public void Update(Vector3 position, float deltaTime)
        {
            elapsedTime += deltaTime * timeMultiplier;

            // Re-aims each tick at the target's current position. At the exact target position the
            // vector normalises to zero, and the last non-zero heading is kept.
            if (target != null)
                direction = (target.position - position).normalized;

            if (direction.sqrMagnitude > 0)
                lastNonZeroDirection = direction;
            else
                direction = lastNonZeroDirection;

            currentSpeed = speedCurve.Evaluate(elapsedTime) * baseSpeed;
            currentObjectivePriority = -1;
        }
    }
}
