/*
 * Hands out positions around target entities, one claimed offset per caller per target. Each
 * target gets a list of concentric-ring offsets, built when a player spawns or on the first
 * request for that target, and each offset records which caller owns it. A request runs
 * ApplyFilters, which zeroes the per-point scores, refills the requested ones and sums them into
 * StackValue. It then runs GetAvailablePosition, which frees the caller's old slot and claims the
 * lowest-scoring enabled free one. OnUpdate consumes spawn and death events, reruns a timed
 * raycast pass that enables or disables points, and can draw the points for debugging.
 */
using System.Collections.Generic;
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.unityextensions;
using yaga.code.game.utils;

namespace yaga.code.game.entitysystems
{
    /// <summary>
    /// One candidate slot around a target; its position is an offset that GetAvailablePosition and
    /// DrawDebugPoints add to the target's transform position.
    /// </summary>
    public class PossiblePoint
    {
        public Vector3 PointPosition;
        /// <summary>
        /// Null means the slot is free; it is cleared when the owner dies, when a raycast from the
        /// player hits the environment, or when the owner requests a position again.
        /// </summary>
        public Entity PointOwner;
        /// <summary>
        /// Overwritten with NoOfCircles * DistanceBetweenCircles * 2 before each search in
        /// UpdatePointsForDistanceToEnemies, so 1000 only shows before that filter first runs.
        /// </summary>
        public float MinDistanceToEnemies = 1000;

        /// <summary>
        /// Ring numbers start at 1 and point numbers at 1 within the ring; the ring number drives
        /// both the Ivan score and the raycast length.
        /// </summary>
        public int CircleIndex;
        public int PointIndex;

        public float NormalizedDistanceToIvan;
        public float NormalizedDistanceToEnemies;
        /// <summary>
        /// Sum of the filter scores clamped to [0, 1]; GetAvailablePosition prefers the lowest
        /// value.
        /// </summary>
        public float StackValue;
        
        /// <summary>
        /// Set by the raycast pass; disabled points are never picked and are drawn gray.
        /// </summary>
        public bool IsEnabled = true;
    }

    /// <summary>
    /// Ring i holds i * NoOfPointsOnInitialCircle points, so the defaults of 3 rings and 5 points
    /// give 5 + 10 + 15 = 30 points per target.
    /// </summary>
    public class PositionSelectionSystem : YagaSystem
    {
        //Total number of circles to generate
        public int NoOfCircles = 3;

        //Number of points per circles all calculations are based on this value
        public int NoOfPointsOnInitialCircle = 5;

        //The distance between circles ex the first circle will be at DistanceBetweenCircles from the center,
        //2nd at distance * 2 and so on
        public float DistanceBetweenCircles = 0.2f;

        /// <summary>
        /// Colors free, enabled points by StackValue when drawing debug points.
        /// </summary>
        public Gradient ColorGradient;
        
        //How often the points should perform a line of sight check
        public float RateOfLineOfSightUpdate = 1f;

        //What layer masks should be considered as blocking line of sight
        public LayerMask EnvironmentFilterMask;
        
        //Debug utils
        [Header("Debug Utils")]
        public bool DisplayDebugFilters;
        /// <summary>
        /// When DisplayDebugFilters is on, these filters are applied to every tracked target each
        /// frame, replacing whatever scores the last request left.
        /// </summary>
        [EnumFlag]
        public PositionFilters DebugFilters;
        /// <summary>
        /// Consumer key passed with each event type to ProcessPersistentEvents.
        /// </summary>
        private string UniqueName = "PositionSelectionSystem";

        /// <summary>
        /// Origin of every line-of-sight ray; until a player spawns, the raycast pass skips every
        /// list.
        /// </summary>
        private GameObject playerGO;
        private Entity playerEntity;
        private float LastDebugPointIndex;
        private float LastDebugCircleIndex;

        //Tools for keeping track of line of sight locations and raycasting hits
        private float lineOfSightTimelapse = 0f;
        /// <summary>
        /// Reused buffer for RaycastNonAlloc; only whether the hit count is zero matters, so
        /// capping at 10 hits changes nothing.
        /// </summary>
        private RaycastHit2D[] hits;

        //Dictionnaries of entities and their possible points around them
        private Dictionary<Entity, List<PossiblePoint>> PossiblePointsDictionary;

        /// <summary>
        /// The collections are created here; ApplyFilters and GetAvailablePosition check the
        /// dictionary for null in case they are called first.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();
            hits = new RaycastHit2D[10];
            PossiblePointsDictionary = new Dictionary<Entity, List<PossiblePoint>>();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            Globals.Instance.Events.ProcessPersistentEvents(GlobalGameEvents.Identifier.NewPlayerSpawned, UniqueName,
                OnNewPlayerSpawned);

            Globals.Instance.Events.ProcessPersistentEvents(GlobalGameEvents.Identifier.EntityDied, UniqueName,
                OnEntityKilled);

            //Update the points for line of sight every RateOfLineOfSightUpdate ammount of time
            if (lineOfSightTimelapse >= RateOfLineOfSightUpdate)
            {
                UpdatePointsForLineOfSight();
                lineOfSightTimelapse = 0;
            }
            else
            {
                lineOfSightTimelapse += YagaTime.GetElapsedTime();
            }

            //If debug filters are enabled, apply filters and draw points accordingly
            if (DisplayDebugFilters)
            {
                foreach (var pointList in PossiblePointsDictionary)
                {
                    ApplyFilters(DebugFilters, pointList.Key);
                    DrawDebugPoints(pointList.Key);
                }
            }
        }

        /// <summary>
        /// A dead target loses its whole list. Otherwise the dead entity is treated as a caller and
        /// its slots in every list are freed. An entity that is both keeps its claims on other
        /// targets.
        /// </summary>
        private void OnEntityKilled(YagaEventArgs eventArgs)
        {
            var args = eventArgs as EntityKilledEventArgs;

            if (PossiblePointsDictionary.ContainsKey(args.Entity))
            {
                PossiblePointsDictionary.Remove(args.Entity);
            }
            else
            {
                foreach (var pointList in PossiblePointsDictionary)
                {
                    foreach (var points in pointList.Value)
                    {
                        if (points.PointOwner == args.Entity)
                        {
                            points.PointOwner = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// CreatePointsAroundEntity uses Dictionary.Add, which throws if this player entity already
        /// has a list.
        /// </summary>
        private void OnNewPlayerSpawned(YagaEventArgs eventArgs)
        {
            var args = eventArgs as PlayerRefEventArgs;
            
            playerGO = args.Player.gameObject;
            playerEntity = playerGO.GetComponent<Entity>();
            CreatePointsAroundEntity(playerEntity);
        }

        /// <summary>
        /// Each ring rotates a start offset by 360 / n degrees once before storing each point, so
        /// the first stored point is already one step along and the n-th lands back on the start.
        /// Even rings start at ((i * D)^1.5, 0). For example i = 2, D = 0.2 gives radius 0.4^1.5 ≈
        /// 0.253 with 10 points 36° apart. Odd rings start from the quarter-step angle, with each
        /// component raised to 1.5 separately. That shifts both angle and radius: i = 1, D = 0.2
        /// starts near (0.083, 0.015), about 10.5° at radius 0.084.
        /// </summary>
        private List<PossiblePoint> CreatePointsAroundEntity(Entity targetEntity)
        {
            var listOfPoints = new List<PossiblePoint>();
            for (var i = 1; i <= NoOfCircles; i++)
            {
                var pointsOnCurrentCircle = i * NoOfPointsOnInitialCircle;
                var degreeConversion = 360f / pointsOnCurrentCircle;
                var angle = degreeConversion * Mathf.Deg2Rad;
                var cos = Mathf.Cos(angle);
                var sin = Mathf.Sin(angle);
                var x = 0f;
                var y = 0f;
                var auxCos = Mathf.Cos(angle / 4);
                var auxSin = Mathf.Sin(angle / 4);
                
                Vector2 pointPosition;

                //If the circle index is uneven, half of the group of points will be displaced
                if (i % 2 == 1) 
                {
                    var x1 = i * DistanceBetweenCircles * auxCos;
                    var y1 = i * DistanceBetweenCircles * auxSin;
                    pointPosition = new Vector2(Mathf.Pow(x1, 1.5f), Mathf.Pow(y1, 1.5f));
                }
                else
                {
                    pointPosition = new Vector2(Mathf.Pow(i * DistanceBetweenCircles, 1.5f), 0f);
                }

                for (var j = 1; j <= pointsOnCurrentCircle; j++)
                {
                    x = pointPosition.x * cos - pointPosition.y * sin;
                    y = pointPosition.y * cos + pointPosition.x * sin;
                    pointPosition = new Vector2(x, y);
                    var possiblePoint = new PossiblePoint();
                    possiblePoint.PointPosition = pointPosition;
                    possiblePoint.CircleIndex = i;
                    possiblePoint.PointIndex = j;

                    listOfPoints.Add(possiblePoint);
                }
            }

            PossiblePointsDictionary.Add(targetEntity, listOfPoints);
            return listOfPoints;
        }

        /// <summary>
        /// Score is 1 - (i / NoOfCircles)^1.5, so outer rings score lower and are preferred; with 3
        /// rings that is about 0.81, 0.46 and 0.
        /// </summary>
        private void UpdatePointsForInverseDistanceToIvan(Entity targetEntity)
        {
            PossiblePointsDictionary.TryGetValue(targetEntity, out var targetPossiblePoints);
            if (targetPossiblePoints != null)
            {
                foreach (var point in targetPossiblePoints)
                {
                    point.NormalizedDistanceToIvan = 1 -
                                                     Mathf.Pow(point.CircleIndex * DistanceBetweenCircles, 1.5f) /
                                                     Mathf.Pow(NoOfCircles * DistanceBetweenCircles, 1.5f);
                }
            }
        }

        /// <summary>
        /// Score is (i / NoOfCircles)^1.5, so inner rings are preferred; with 3 rings that is about
        /// 0.19, 0.54 and 1.
        /// </summary>
        private void UpdatePointsForDistanceToIvan(Entity targetEntity)
        {
            PossiblePointsDictionary.TryGetValue(targetEntity, out var targetPossiblePoints);
            if (targetPossiblePoints != null)
            {
                foreach (var point in targetPossiblePoints)
                {
                    point.NormalizedDistanceToIvan =
                        Mathf.Pow(point.CircleIndex * DistanceBetweenCircles, 1.5f) /
                        Mathf.Pow(NoOfCircles * DistanceBetweenCircles, 1.5f);
                }
            }
        }

        /// <summary>
        /// Scores each point by its nearest owned neighbour in the same list, which raises the
        /// score of points near claimed slots.
        /// </summary>
        private void UpdatePointsForDistanceToEnemies(Entity targetEntity)
        {
            PossiblePointsDictionary.TryGetValue(targetEntity, out var targetPossiblePoints);
            if (targetPossiblePoints != null)
            {
                var max = 0f;
                var min = NoOfCircles * DistanceBetweenCircles * 2;
                
                //For every point in this list, find the min distance to other points that are actually placed with other enemies
                foreach (var point in targetPossiblePoints)
                {
                    // Starts above the largest possible ring spacing so any owned neighbour
                    // replaces it.
                    point.MinDistanceToEnemies = NoOfCircles * DistanceBetweenCircles * 2;
                    foreach (var otherPoint in targetPossiblePoints)
                    {
                        // The implicit Unity bool also treats a destroyed owner as absent.
                        if (point != otherPoint && otherPoint.PointOwner)
                        {
                            var currentAbmientDistance = Vector2.Distance(point.PointPosition, otherPoint.PointPosition);
                            if (currentAbmientDistance < point.MinDistanceToEnemies)
                            {
                                point.MinDistanceToEnemies = currentAbmientDistance;
                            }

                            if (currentAbmientDistance > max)
                            {
                                max = currentAbmientDistance;
                            }

                            if (currentAbmientDistance < min)
                            {
                                min = currentAbmientDistance;
                            }
                        }
                    }
                }

                //Then for each point in list calculate normalized value
                foreach (var point in targetPossiblePoints)
                {
                    // max is the largest neighbour distance seen across all pairs. With max 0.5
                    // and a nearest owned point at 0.1, value = 0.8 and the score is sin(0.8) ≈
                    // 0.72. Scores stay within [0, sin 1 ≈ 0.84]. With no owned points max stays
                    // 0, the float division gives infinity, and the clamp makes every score 0.
                    float value = Mathf.Clamp(1 - point.MinDistanceToEnemies / max, 0, 1);
                    point.NormalizedDistanceToEnemies = Mathf.Sin(value);
                }
            }
        }
        
        //Update list of points for line of sight. Basically do a ray cast between the player position and all point available for all enemies.
        //If the ray is interrupted by environment mask, that current point is disabled.
        private void UpdatePointsForLineOfSight()
        {
            foreach (var pointList in PossiblePointsDictionary)
            {
                if (pointList.Value != null && playerGO != null)
                {
                    foreach (var point in pointList.Value)
                    {
                        var pointPosition = (Vector2) point.PointPosition;
                        float distance = point.CircleIndex * DistanceBetweenCircles;

                        // The second argument of RaycastNonAlloc is a direction, so the ray leaves
                        // the player along the point's offset vector for CircleIndex *
                        // DistanceBetweenCircles.
                        int noOfHits = Physics2D.RaycastNonAlloc(playerGO.transform.position, pointPosition, hits,
                            distance,
                            (int) EnvironmentFilterMask);

                        if (noOfHits == 0)
                        {
                            point.IsEnabled = true;
                        }
                        else
                        {
                            // A blocked point also loses its owner, so that caller gets a new slot
                            // on its next request.
                            point.PointOwner = null;
                            point.IsEnabled = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For example 1 from DistanceToIvan plus 0.7 from enemies clamps to 1.
        /// </summary>
        private void AddAndNormalizeAllValues(Entity targetEntity)
        {
            PossiblePointsDictionary.TryGetValue(targetEntity, out var targetPossiblePoints);

            if (targetPossiblePoints != null)
            {
               foreach (var point in targetPossiblePoints)
               {
                   var clampedValue = Mathf.Clamp(
                       point.NormalizedDistanceToEnemies + point.NormalizedDistanceToIvan, 0, 1);
                   point.StackValue = clampedValue;
               }
            }
        }

        /// <summary>
        /// Returns a world position: the target position plus the claimed offset, or the bare
        /// target position when no slot is free.
        /// </summary>
        public Vector2 GetPositionUsingFilter(PositionFilters filtersToBeUsed, Entity callerEntity, Entity targetEntity)
        {
            ApplyFilters(filtersToBeUsed, targetEntity);
            var updatedPosition = GetAvailablePosition(callerEntity, targetEntity);
            return updatedPosition;
        }
        
        //Based on the filters that are requested apply the appropiate methods
        private void ApplyFilters(PositionFilters filtersToBeUsed, Entity targetEntity)
        {
            if (PossiblePointsDictionary == null)
            {
                return;
            }
            
            // Zeroing first means any filter not requested contributes nothing to StackValue.
            ClearFilters(targetEntity);
            if ((filtersToBeUsed & PositionFilters.DistanceToIvan) == PositionFilters.DistanceToIvan)
            {
                UpdatePointsForDistanceToIvan(targetEntity);
            }

            if ((filtersToBeUsed & PositionFilters.InversDistanceToIvan) == PositionFilters.InversDistanceToIvan)
            {
                // Both Ivan filters write the same field, so if both flags are set the inverse one
                // wins.
                UpdatePointsForInverseDistanceToIvan(targetEntity);
            }

            if ((filtersToBeUsed & PositionFilters.DistanceToOtherEnemies) == PositionFilters.DistanceToOtherEnemies)
            {
                UpdatePointsForDistanceToEnemies(targetEntity);
            }
            
            AddAndNormalizeAllValues(targetEntity);
        }

        //For each point in the current list release the points owned by the calling entity and pick the lowest value
        //that is enabled and not owned
        //Then return the new position
        private Vector2 GetAvailablePosition(Entity CallerEntity, Entity TargetEntity)
        {
            // A target with no list yet is scored by nothing, because ApplyFilters found no
            // points. Its fresh points all have StackValue 0, and because the comparison below is
            // <=, ties go to the last eligible point, the final point of the outer ring.
            var position = TargetEntity.transform.position;
            if (PossiblePointsDictionary == null)
            {
                return position;
            }
            // Starting at 1 lets any clamped StackValue qualify.
            float tempValue = 1;
            PossiblePoint targetPoint = null;
            PossiblePointsDictionary.TryGetValue(TargetEntity, out var targetPossiblePoints);
            if (targetPossiblePoints == null)
            {
                targetPossiblePoints = CreatePointsAroundEntity(TargetEntity);
            }

            foreach (var point in targetPossiblePoints)
            {
                // The release happens in the same iteration as the check, so the caller's previous
                // slot can be chosen again.
                if (point.PointOwner == CallerEntity)
                {
                    point.PointOwner = null;
                }
                if (point.StackValue <= tempValue && point.PointOwner == null && point.IsEnabled)
                {
                    tempValue = point.StackValue;
                    targetPoint = point;
                }
            }

            if (targetPoint != null)
            {
                position += targetPoint.PointPosition;
                targetPoint.PointOwner = CallerEntity;
            }

            return position;
        }

        /// <summary>
        /// Only scores are reset; ownership and IsEnabled persist across requests.
        /// </summary>
        private void ClearFilters(Entity targetEntity)
        {
            List<PossiblePoint> targetPossiblePoints = null;
            if (PossiblePointsDictionary != null)
            {
                PossiblePointsDictionary.TryGetValue(targetEntity, out targetPossiblePoints);
            }

            if (targetPossiblePoints != null)
            {
                foreach (var point in targetPossiblePoints)
                {
                    point.NormalizedDistanceToIvan = 0;
                    point.NormalizedDistanceToEnemies = 0;
                    point.StackValue = 0;
                }
            }
        }

        private void DrawDebugPoints(Entity targetEntity)
        {
            PossiblePointsDictionary.TryGetValue(targetEntity, out var possibleTargetPoints);
            foreach (var point in possibleTargetPoints)
            {
                var color = Color.gray;
                if (point.IsEnabled)
                {
                    color = point.PointOwner != null ? Color.blue : ColorGradient.Evaluate(point.StackValue);
                }

                // Owned points draw larger and blue, disabled ones gray; nothing is drawn once the
                // target is destroyed.
                float size = point.PointOwner != null ? 0.2f : 0.1f;
                if (targetEntity)
                {
                    YagaDebug.DrawCircle(targetEntity.transform.position + point.PointPosition, size, color);
                }
            }
        }
    }
}
