/*
 * Moves the Spikes object around a closed loop of waypoints at Speed per unit of game time. It
 * switches to the next waypoint once within 0.1 of the current one and wraps to the first after
 * the last. It runs from Unity's Update rather than OnUpdate and draws the loop as debug lines
 * each frame.
 */
using System.Collections.Generic;
using yaga.code.engine;
using yaga.code.game.utils;
using UnityEngine;

namespace yaga.code.game.behaviours
{
    public class PatrolBehavior : YagaBehaviour
    {
        public GameObject Spikes;
        public List<GameObject> PatrolWaypoints;
        public float Speed = 1;
        private int currentWapointIndex = 0;
        private float minDistanceToWaypoint = 0.1f;

        private void Update()
        {
            if (HasReachedWaypoint())
                UpdateCurrentWaypoint();

            MoveTowardsWaypoint();

            DrawPath();
        }

        private void UpdateCurrentWaypoint()
        {
            currentWapointIndex++;
            // Wraps to index 0 so the patrol cycles; with a single waypoint the index stays 0.
            if (currentWapointIndex >= PatrolWaypoints.Count)
                currentWapointIndex = 0;
        }

        private bool HasReachedWaypoint()
        {
            // Arrival uses YagaMath.IsometricDistanceHack rather than the plain vector distance
            // that MoveTowards works with.
            float distance = YagaMath.IsometricDistanceHack(Spikes.transform.position, PatrolWaypoints[currentWapointIndex].transform.position);
            return distance < minDistanceToWaypoint;
        }

        private void MoveTowardsWaypoint()
        {
            float step = Speed * YagaTime.GetElapsedGameTime(entity);
            // MoveTowards never overshoots; for example, Speed 1 and 0.02 elapsed moves at most
            // 0.02 toward the waypoint.
            Spikes.transform.position = Vector3.MoveTowards(Spikes.transform.position, PatrolWaypoints[currentWapointIndex].transform.position, step);
        }

        private void DrawPath()
        {
            for (int i = 0; i < PatrolWaypoints.Count; i++)
            {
                YagaDebug.DrawCircle(PatrolWaypoints[i].transform.position, 0.1f, Color.red);
                if (i == PatrolWaypoints.Count - 1)
                {
                    // The last waypoint links back to the first, closing the loop.
                    Debug.DrawLine(PatrolWaypoints[i].transform.position, PatrolWaypoints[0].transform.position);
                }
                else
                {
                    Debug.DrawLine(PatrolWaypoints[i].transform.position, PatrolWaypoints[i + 1].transform.position);
                }
            }
        }
    }
}
