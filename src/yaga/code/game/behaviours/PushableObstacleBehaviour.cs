/*
 * Tracks a pushable obstacle's slide through the FocusedPushback state. When the slide ends, it
 * asks the pathfinding grid to refresh both the area where the obstacle started and the area where
 * it stopped. The starting bounds are captured when the slide begins, so StopMoving has the area
 * from before the push to report.
 */
using UnityEngine;
using yaga.code.engine;
using UnityEngine.Tilemaps;
using System.Runtime.CompilerServices;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
	public class PushableObstacleBehaviour : YagaBehaviour
	{
		bool isSliding;
		CharacterState charState;
        Collider2D obstacleCollider;
        Bounds startingPositionBounds;
		public override void GetReferences()
		{
			base.GetReferences();
            obstacleCollider = GetComponent<Collider2D>();
			charState = GetComponent<CharacterState>();
        }
		/// <summary>
		/// isSliding marks the edges of the pushback state, so the start bounds are captured once
		/// and the grid update is sent once per push.
		/// </summary>
		public override void OnUpdate()
		{
			if (!isSliding && charState.HasActiveState(LifecycleState.FocusedPushback))
			{
				StartMoving();
			}
			else if (isSliding && !charState.HasActiveState(LifecycleState.FocusedPushback))
			{
                StopMoving();
			}
		}

		protected virtual void StartMoving()
		{
			isSliding = true;
            // Bounds is a struct, so this value keeps the starting area even as the collider
            // moves.
            startingPositionBounds = new Bounds(obstacleCollider.bounds.center, obstacleCollider.bounds.size);  
        }
		protected virtual void StopMoving()
		{
			isSliding = false;

            UpdatePathfindingGrid();
        }

        void UpdatePathfindingGrid()
        {
            // Update grid around the original position
            Globals.Instance.Events.PostPersistentEvent(GameplayEvents.ReturnColliderBoundsToUnwalkable, new ObstacleColliderBoundsEventArgs()
            {
                ColliderBounds = startingPositionBounds
            });

            //Update grid around current position
            Globals.Instance.Events.PostPersistentEvent(GameplayEvents.ReturnColliderBoundsToUnwalkable, new ObstacleColliderBoundsEventArgs()
            {
                ColliderBounds = obstacleCollider.bounds
            });
        }

    }
 }
