/*
 * Static helpers that answer 2D physics questions: free spots, walkability, clear lanes, line of
 * sight and nearby targets. All calls share two static buffers, hits for raycasts and colliders
 * for overlaps, so a later call overwrites what an earlier one left there. GetAllEnemies fills
 * colliders nearest-first, and GetClosestEnemy and GetClosestVisibleTarget rely on that order.
 * GetClosestVisibleTarget can run its line-of-sight checks while looping over colliders because
 * those checks write only to hits.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;

namespace yaga.code.game.utils
{
	public static class YagaPhysics
	{
		/// <summary>
		/// Holds at most three raycast hits; each user clears it first and scans the whole array,
		/// so stale entries from an earlier cast would otherwise count.
		/// </summary>
		private static RaycastHit2D[] hits = new RaycastHit2D[3];
		/// <summary>
		/// Caps overlap results at 20 colliders; GetAllEnemies returns this very array, so callers
		/// must read it before the next query.
		/// </summary>
		private static Collider2D[]  colliders = new Collider2D[20];

		/// <summary>
		/// Built lazily on the first CheckPointIsWalkable call and reused afterwards.
		/// </summary>
		private static int walkableLayerMask = 0;
		private static bool walkableLayerMaskCreated = false;		
		
		/// <summary>
		/// Tries up to 15 random points in the ring between minRadius and maxRadius. It returns the
		/// first point whose circle of checkRadius touches nothing on the forbidden mask; otherwise
		/// destination is zero and the result is false.
		/// </summary>
		public static bool GetValidTargetPointInArea(Vector2 center, float minRadius, float maxRadius, float checkRadius, int forbiddenCollisionsLayerMask, out Vector2 destination)
		{
			int iterations = 15;
			while (iterations-- > 0)
			{
				Vector2 dir = Random.insideUnitCircle.normalized;
				// A unit direction scaled by a random length keeps the distance in range: with min
				// 2 and max 5 the point lies 2 to 5 units from center.
				Vector2 randomPoint = dir * Random.Range(minRadius, maxRadius);
				Vector2 pos = center + randomPoint;

				Collider2D forbidden = Physics2D.OverlapCircle(pos, checkRadius, forbiddenCollisionsLayerMask);
				if (forbidden == null)
				{
					destination = pos;
					return true;
				}
			}
			destination = Vector3.zero;
			return false;
		}
		
		public static bool CheckPointIsWalkable(Vector2 position)
		{
			if (!walkableLayerMaskCreated)
			{
				var walkableLayers = new List<string> {"Default", "EnvironmentBox", "EnvironmentGap", "Hitable_Environment"};
				walkableLayerMask = 0;
				foreach (string layer in walkableLayers)
				{
					walkableLayerMask |= (1 << LayerMask.NameToLayer (layer));
				}
				walkableLayerMaskCreated = true;
			}

			int layerMask = walkableLayerMask;
		
			int count = Physics2D.OverlapCircleNonAlloc (position, 0.2f, colliders, layerMask);
			// True only when no collider on the four listed layers lies within 0.2 units of the
			// point.
			bool walkable = count == 0;

			return walkable;
		}

		public static bool CheckAreaAroundPointIsFree(Transform target, LayerMask layer, float Radius)
		{
			int count = Physics2D.OverlapCircleNonAlloc(target.transform.position, Radius, colliders, layer);
			YagaDebug.DrawCircle(target.transform.position, Radius, Color.red);
			// Also free when the only overlap is the target itself; the check compares the
			// collider's own transform with target.
			return count == 0 || (count == 1 && colliders[0].transform == target);
		}
		
		public static bool FreeLaneToTarget(Transform entity, Transform target, LayerMask layer, float LaneWidth, float LaneLength)
		{
			// Passes entity and target as exceptions so that their own colliders don't block the
			// lane.
			return FreeLaneToTarget(entity.transform.position, target.transform.position, layer, LaneWidth, LaneLength, entity, target);
		}

		public static bool FreeLaneToTarget(Vector2 startPosition, Vector2 targetPosition, LayerMask layer, float LaneWidth, float LaneLength, params Transform[] except)
		{
			// Three parallel rays spaced LaneWidth/3 apart, centred on the lane: for width 3 the
			// offsets are -1, 0 and 1.
			float sampleOffset = LaneWidth / 3;
			float currentOffset = -((LaneWidth - sampleOffset) / 2);
			Vector2 laneDirection = (targetPosition - startPosition).normalized;
			for (int i = 0; i < 3; i++)
			{
				// Get max lane length with isometric pixel perfect
				float maxLaneLength = YagaMath.GetIsometricRadius(LaneLength, laneDirection);
				// Get start position of sampling, offset perpendicular to lane direction
				Vector2 sampleStartPos = new Vector2(currentOffset, 0);
				// Rotates the sideways offset by the signed angle from up to the lane direction.
				// For direction (1,0) the angle is 90 degrees with sign -1, which turns offset
				// (o,0) into (0,-o), perpendicular to the lane.
				int Sign = laneDirection.x < 0f ? 1 : -1;
				float Rad = Vector3.Angle(Vector3.up, laneDirection) * Mathf.Deg2Rad * Sign;
				float CosRot = Mathf.Cos(Rad);
				float SinRot = Mathf.Sin(Rad);
				float NewX = sampleStartPos.x * CosRot - sampleStartPos.y * SinRot;
                float NewY = sampleStartPos.y * CosRot + sampleStartPos.x * SinRot;
				sampleStartPos = new Vector2(startPosition.x + NewX, startPosition.y + NewY);
				Debug.DrawRay(sampleStartPos, laneDirection * maxLaneLength, Color.red, 0.03f);
				// Cleared for every ray, since the loop below reads all three slots rather than
				// count.
				System.Array.Clear(hits, 0, hits.Length);
				int count = Physics2D.RaycastNonAlloc(sampleStartPos, laneDirection, hits, maxLaneLength, layer);
				currentOffset += sampleOffset;
				// Check if any of the hits are not the entity or target
				foreach (RaycastHit2D hit in hits)
				{
					// A single hit on any ray by a collider other than the excepted transforms
					// fails the whole lane.
					if (hit.collider != null && !except.Contains(hit.transform))
					{
						return false;
					}
				}
			}
			return true;
		}
		
		public static bool LineOfSight(Transform entity, Transform target, LayerMask layer)
		{
			Vector3 fromPos = entity.position;
			Vector3 toPos = target.position;
			Vector3 direction = (toPos - fromPos).normalized;
			float distance = (toPos - fromPos).magnitude;

			System.Array.Clear(hits, 0, hits.Length);
			
			int count = Physics2D.RaycastNonAlloc(fromPos, direction, hits, distance, layer);

			foreach (RaycastHit2D hit in hits)
			{
				if (hit.transform == null) continue;
				if (hit.transform == entity || hit.transform == target)
				{
					// Hits on the entity or target don't block; sight holds only when no other hit
					// is left.
					--count;
				}
			}

			return count == 0;
		}
		
		public static bool HasLineOfSight(Vector2 start, Vector2 end, int collisionLayerMask)
		{
			var direction = (end - start).normalized;
			var distance = (end - start).magnitude;

			System.Array.Clear(hits, 0, hits.Length);
			
			// Any collider on the mask between start and end blocks sight; green or red debug
			// lines show the result.
			int count = Physics2D.RaycastNonAlloc(start, direction, hits, distance, collisionLayerMask);
			
			if (count == 0)
			{
				Debug.DrawLine(start, end, Color.green);
				return true;
			}
			
			Debug.DrawLine(start, end, Color.red);
			return false;
		}
		
		public static GameObject GetClosestVisibleTarget(Vector2 center, float radius, int entityLayerMask, int environmentLayerMask)
		{
			// Candidates arrive nearest-first, so the first one that is not invisible, underground
			// or dead and that has a clear line from center is the closest visible one.
			GetAllEnemies(center, radius, entityLayerMask, out int count);

			if (count == 0)
			{
				return null;
			}
            
			for (int i = 0; i < count; i++)
			{
				var col = colliders[i];
				if (col == null)
				{
					continue;
				}

				var entity = col.GetComponent<Entity>();
				var characterStats = col.GetComponent<CharacterStats>();
				if (characterStats && (characterStats.IsInvisible || characterStats.IsUnderground))
				{
					continue;
				}
				if (entity && entity.IsDead)
				{
					continue;
				}
                
				if (HasLineOfSight(center, col.transform.position, environmentLayerMask))
				{
					return col.gameObject;
				}
			}
			return null;
		}
		
		public static Collider2D GetClosestEnemy(Vector2 entityPos, float radius, int layer)
		{
			GetAllEnemies(entityPos, radius, layer, out var count);

			if (count == 0)
			{
				return null;
			}

			// Nearest collider, thanks to the distance sort in GetAllEnemies.
			return colliders [0];
		}


		/// <summary>
		/// Get all the entities found in this area
		/// </summary>
		public static void GetEntitiesInRange(Vector2 center, float radius, int entityLayerMask, List<Entity> results)
		{
			// Results are appended without clearing the list, and colliders without an Entity are
			// skipped.
			System.Array.Clear(colliders, 0, colliders.Length);
			int count = Physics2D.OverlapCircleNonAlloc(center, radius, colliders, entityLayerMask);
			
			// sort by distance
			if (count > 1)
			{
				// Only the filled slots are passed to the sort, by first and last index; the slots
				// after them stay null from the clear.
				IEnumerableExtensions.SortByDistance(colliders, 0, count-1, center); 
			}
			
			for (int i = 0; i < count; i++)
			{
				Entity entity = colliders[i].GetComponent<Entity>();
				if (entity)
					results.Add(entity);
			}
		}
		
		public static Collider2D[] GetAllEnemies (Vector2 entityPostion, float radius, int layer, out int count)
		{
			// Clearing first leaves nulls past count, which the null check in
			// GetClosestVisibleTarget can meet.
			System.Array.Clear(colliders, 0, colliders.Length);
			count = Physics2D.OverlapCircleNonAlloc (entityPostion, radius, colliders, layer);

			// sort by distance
			if (count > 1)
			{
				IEnumerableExtensions.SortByDistance(colliders, 0, count-1, entityPostion); 
			}
            
			return colliders;
		}
		
        public static void GetPointOfContact(Vector3 sourcePos, Entity entityHit, LayerMask targetLayer, out Vector2 dir, out Vector2 pointOfContact)
        {
            // find direction to the target
            dir = entityHit.transform.position - sourcePos;
            dir = dir.normalized;

            // send a raycast to the body (assuming it has a collider on it
            RaycastHit2D hit = Physics2D.Raycast(sourcePos, dir, 10, targetLayer);
            
            // find the exact point of contact with the target
            pointOfContact = hit.point;

            // push the point a bit deeper into the target
           var size = entityHit.EntitySize;

            
            // Moves the point into the target by a tenth of OffsetFromOrigin along dir, then
            // raises it by the full offset. With offset 2, dir (1,0) and a hit at (5,0), the
            // result is (5.2, 2).
            pointOfContact = pointOfContact + dir * size.OffsetFromOrigin * 0.1f;

            pointOfContact.y = pointOfContact.y + size.OffsetFromOrigin;
        }
        
        
    }
}
