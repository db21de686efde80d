/*
 * Steers a character along paths produced by the Seeker component by writing
 * MovementData.InputDirection each frame. A target is either a GameObject, whose position is
 * re-read every frame, or a fixed position; setting either one sets hasTarget. A countdown of
 * RepathRate requests a new path, but only while the Seeker is idle. Finished paths arrive through
 * OnPathComplete, which installs them and restarts waypoint following. An active state from
 * StatesThatCancelPathfinding, a zero gameplay time scale or a disabled component pauses both
 * following and repathing.
 */
using Pathfinding;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.components;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
    [RequireComponent(typeof(CharacterState))]
    [RequireComponent(typeof(MovementData))]
    [RequireComponent(typeof(Seeker))]
    public class PathfinderBehaviour : YagaBehaviour
    {
        public float MinDistanceToTarget = 0.2f;
        public float NextWaypointDistance = 0.2f;
        public float RepathRate = 1f;
        /// <summary>
        /// If any of these states is active on the character, following and repathing are
        /// suspended.
        /// </summary>
        public LifecycleState[] StatesThatCancelPathfinding;

        protected MovementData movementData;
        protected CharacterState characterState;

        private Seeker seeker;

        protected Path path;

        protected bool hasTarget;

        protected GameObject pathfinderTargetObject; //the movement will follow this object
        protected Vector2 pathfinderTargetPosition; //if the object is null, the movement will follow this position
        int currentWaypoint;
        bool waitingForPath;
        float timeToRepath; //for internal use

        override public void GetReferences()
        {
            base.GetReferences();
            seeker = GetComponent<Seeker>();
            characterState = GetComponent<CharacterState>();
            movementData = GetComponent<MovementData>();
            // Subscribed once here; every Seeker result passes through OnPathComplete, which
            // filters on waitingForPath.
            seeker.pathCallback += OnPathComplete;
            hasTarget = false;
        }

        protected bool CanUpdatePath()
        {
            foreach (LifecycleState state in StatesThatCancelPathfinding)
            {
                if (IsStateActive(characterState, state))
                {
                    return false;
                }
            }
            if (YagaTime.CurrentGameplayTimeScale == 0)
            {
                return false;
            }
            // Returns enabled last, so a disabled component also refuses, even when OnUpdate or
            // CreateNewPath is still called.
            return enabled;
        }


        public void UpdateTargetAndPath()
        {
            if (!hasTarget)
                return;
            if (pathfinderTargetObject != null)
                pathfinderTargetPosition = pathfinderTargetObject.transform.position;

            // Counts down with Time.deltaTime; for example, RepathRate 1 with 0.25 s frames
            // requests a path every fourth frame.
            timeToRepath -= Time.deltaTime;
            if (timeToRepath <= 0f)
            {
                CreateNewPath(pathfinderTargetPosition);
                timeToRepath = RepathRate;
            }
        }

        public override void OnUpdate()
        {
            base.OnUpdate();

            if (!CanUpdatePath())
            {
                return;
            }

            UpdateTargetAndPath();

            // With no path, or once the waypoint index has passed the last point, input is zeroed
            // and the character stands still.
            if (path != null && currentWaypoint < path.vectorPath.Count)
            {
                Vector3 currentWaypointToTravelTo = path.vectorPath[currentWaypoint];
                Vector3 dir = currentWaypointToTravelTo - gameObject.transform.position;

                // Arrival is measured to the path's final point, not to the target. Example: with
                // MinDistanceToTarget 0.2 and 0.15 left, movement stops and
                // PATHFINDER_TARGET_REACHED is posted, on every frame this holds.
                if ((path.vectorPath[path.vectorPath.Count - 1] - gameObject.transform.position).magnitude > MinDistanceToTarget)
                {
                    float distanceToWaypoint = Vector2.Distance(gameObject.transform.position, currentWaypointToTravelTo);

                    // On the frame a waypoint is passed, InputDirection is not written, so the
                    // previous direction carries over for that frame.
                    if (distanceToWaypoint < NextWaypointDistance)
                    {
                        currentWaypoint++;
                    }
                    else
                    {
                        movementData.InputDirection = dir.normalized;
                    }
                }
                else
                {
                    movementData.InputDirection = Vector2.zero;
                    ReachedTarget();
                }
            }
            else
            {
                movementData.InputDirection = Vector2.zero;
            }

            DrawPath();
        }

        private void DrawPath()
        {
            if (path != null)
            {
                for (int i = 0; i < (path.vectorPath.Count - 1); i++)
                {
                    Vector3 posA = path.vectorPath[i];
                    Vector3 posB = path.vectorPath[i + 1];

                    Debug.DrawLine(posA, posB, Color.red);
                }
            }
        }

        protected void ReachedTarget()
        {
            movementData.InputDirection = Vector2.zero;
            entity.PostSelfEvent(EventNames.PATHFINDER_TARGET_REACHED);
        }

        /// <summary>
        /// The parameter shadows the field, hence this.path below. Results are dropped unless
        /// waitingForPath is set, which DestroyCurrentPath clears; a failed path leaves the old
        /// path in place.
        /// </summary>
        void OnPathComplete(Path path)
        {
            if (!waitingForPath)
                return;

            if (!path.error)
            {
                this.path = path;
                currentWaypoint = 0;
            }
        }

        protected bool IsStateActive(CharacterState character, LifecycleState state)
        {
            return character.HasActiveState(state);
        }

        public virtual GameObject PathfindingObjectTarget
        {
            set
            {
                // value is dereferenced whenever it is non-null and differs from the stored target.
                if (value != pathfinderTargetObject)
                {
                    pathfinderTargetObject = value;
                    if (value != null)
                        pathfinderTargetPosition = value.transform.position;
                    // Zeroing the countdown makes the next UpdateTargetAndPath request a path at
                    // once.
                    timeToRepath = 0f;
                }

                hasTarget = pathfinderTargetObject != null;
            }
        }

        public virtual Vector2 PathfindingTarget
        {
            get
            {
                return pathfinderTargetPosition;
            }
            set
            {
                // Vector2.zero is reserved to clear the target, so the world origin cannot be
                // chosen as a target; setting a position does not reset the repath countdown.
                if (value == Vector2.zero)
                {
                    hasTarget = false;
                    return;
                }

                pathfinderTargetPosition = value;
                pathfinderTargetObject = null;
                hasTarget = true;
            }
        }

        void CreateNewPath(Vector2 target)
        {
            if (!CanUpdatePath())
            {
                return;
            }

            // A request starts only when the Seeker has none in progress; otherwise this repath is
            // skipped, and the caller still restarts the countdown.
            if (seeker.IsDone())
            {
                waitingForPath = true;
                seeker.StartPath(transform.position, target);
            }
        }

        public virtual void DestroyCurrentPath()
        {
            // hasTarget is kept, so if a target is still set, a later repath starts a new path.
            path = null;
            waitingForPath = false;
            movementData.StopMovement();
        }
    }
}
