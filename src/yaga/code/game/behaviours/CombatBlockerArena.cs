/*
 * Builds an invisible wall around a rectangular room, with dressing spawned along its edge.
 * PreProcess turns a room size into bounds centred on the origin, creates four disabled edge
 * colliders as children and records the perimeter positions for the visuals. Raise then enables
 * every child BoxCollider2D and spawns one visual per recorded position, each with a small random
 * jitter and its own random delay. Lower sends each visual from the latest Raise its own random
 * lower delay and disables the colliders again. Awake prepares a pool of 30 visual instances.
 */
using System.Collections.Generic;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.map_generation;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
    public class CombatBlockerArena : MonoBehaviour
    {
        public GameObject colliderPrefab;
        public GameObject visualPrefab;
        public Vector2 RoomSize;
        public List<Vector2> VisualsPositions;

        private BoxCollider2D[] myColliders;
        private List<CombatBlockerVisuals> activeVisuals;

        /// <summary>
        /// Creates one wall segment as a child. It is centred between the two points and is one
        /// unit thick. For example, (-5,-3) to (5,-3) gives an 11 by 1 collider at local (0,-3).
        /// The collider starts disabled so the wall only blocks after Raise.
        /// </summary>
        private void CreateCollider(Vector3 start, Vector3 end)
        {
            var middle = (start + end) * 0.5f;

            GameObject go = Instantiate(colliderPrefab);
            go.transform.SetParent(transform);
            go.transform.localPosition = middle;

            BoxCollider2D collider2D = go.GetComponent<BoxCollider2D>();
            if (collider2D == null)
            {
                collider2D = go.AddComponent<BoxCollider2D>();
            }

            // Adding 1 to each extent makes the collider cover both end tiles, so a segment that
            // runs along one axis still has a width of 1 on the other.
            Vector2 size = new();
            size.x = 1 + Mathf.Abs(start.x - end.x);
            size.y = 1 + Mathf.Abs(start.y - end.y);

            collider2D.size = size;
            collider2D.enabled = false;
        }

        [ContextMenu("Test")]
        void Test()
        {
            PreProcess(RoomSize);
        }

        /// <summary>
        /// Must run before Raise, because Raise spawns visuals only from VisualsPositions. Each
        /// call adds four more colliders and does not remove the ones made by earlier calls.
        /// </summary>
        public void PreProcess(Vector2 roomSize)
        {
            RoomSize = roomSize;
            Bounds roomBounds = MapGenHelpers.GetRoomBounds(Vector2.zero, roomSize);

            Vector2 bottomLeft = roomBounds.min;
            Vector2 bottomRight = roomBounds.min + new Vector3(roomBounds.size.x, 0, 0);
            Vector2 topLeft = roomBounds.min + new Vector3(0, roomBounds.size.y, 0);
            Vector2 topRight = roomBounds.max;

            CreateCollider(bottomLeft, bottomRight);
            CreateCollider(topLeft, topRight);
            CreateCollider(bottomLeft, topLeft);
            CreateCollider(bottomRight, topRight);

            // This collects every BoxCollider2D on this object and its children, so it also picks
            // up any colliders that were already in the prefab.
            myColliders = GetComponentsInChildren<BoxCollider2D>();

            VisualsPositions = new List<Vector2>();
            // The top and bottom rows include both corners. For a width of 10, i runs from 0 to
            // 10, which gives 11 points per row and 22 in total.
            for (int i = 0; i < roomBounds.size.x + 1; i++)
            {
                VisualsPositions.Add(bottomLeft + new Vector2(i, 0));
                VisualsPositions.Add(topLeft + new Vector2(i, 0));
            }
            // The side columns start at 1 and stop before size.y, so the corners are not added
            // twice. For a height of 6, that gives 5 points per side and 10 in total.
            for (int i = 1; i < roomBounds.size.y; i++)
            {
                VisualsPositions.Add(bottomLeft + new Vector2(0, i));
                VisualsPositions.Add(bottomRight + new Vector2(0, i));
            }
        }

        void SetCollidersEnabled(bool enabled)
        {
            // The guard covers calls made before any colliders have been collected.
            if (myColliders == null)
            {
                return;
            }

            foreach (var collider in myColliders)
            {
                collider.enabled = enabled;
            }
        }

        private void Awake()
        {
            ObjectPool.CreatePool(visualPrefab, 30);
            SetCollidersEnabled(false);
            activeVisuals = new();
            // A serialized list may come in null, so Raise and OnDrawGizmos are given an empty
            // list to iterate.
            if (VisualsPositions == null)
            {
                VisualsPositions = new List<Vector2>();
            }
        }

        [ContextMenu("Raise")]
        public void Raise()
        {
            // Clearing the list means a later Lower only reaches the visuals spawned by this
            // Raise.
            activeVisuals.Clear();
            // The colliders are collected again here, so the wall works even if PreProcess ran on
            // another instance or in the editor.
            myColliders = GetComponentsInChildren<BoxCollider2D>();
            SetCollidersEnabled(true);
            foreach (var visualPos in VisualsPositions)
            {
                // The jitter moves each visual by up to 0.2 units, and the random delay of 0 to 1
                // seconds staggers their appearance.
                GameObject visualGo = visualPrefab.Spawn(transform, visualPos + UnityEngine.Random.insideUnitCircle * 0.2f);
                var visualComponent = visualGo.GetComponent<CombatBlockerVisuals>();
                activeVisuals.Add(visualComponent);
                visualComponent.Raise(UnityEngine.Random.Range(0f, 1f));
            }

        }

        [ContextMenu("Lower")]
        public void Lower()
        {
            foreach (var visual in activeVisuals)
            {
                visual.Lower(Random.Range(0f, 1f));
            }
            SetCollidersEnabled(false);
        }

        private void OnDrawGizmos()
        {
            // The positions are drawn as offsets from the arena's own position.
            if (VisualsPositions == null)
            {
                return;
            }
            foreach (var visualPos in VisualsPositions)
            {
                YagaDebug.DrawCircle(transform.position + new Vector3(visualPos.x, visualPos.y, 0), 0.3f, Color.red);
            }
        }
    }
}
