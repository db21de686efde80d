/*
 * Builds and updates A* Pathfinding Project grid graphs for generated levels. Each update it
 * drains persistent events from the bus under the "PathFinderSystem" key.
 * LEVEL_GENERATION_COMPLETED clears every graph, adds one grid per spawned room sized to the room
 * bounds plus a margin, then scans. OBSTACLE_COLLIDER_BOUNDS rechecks physics only inside an
 * obstacle's bounds. The callback delegates are created once in OnStart and reused every frame.
 */
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game.map_generation;
using yaga.code.game.utils;

namespace yaga.code.game.pathfinding
{
    public class YagaPathfinder : YagaSystem
    {
        /// <summary>
        /// World units per grid cell. Width and depth are the bounds size divided by this, so
        /// bounds of 30 by 20 with 1.0 give 30 by 20 nodes.
        /// </summary>
        public float NodeSize = 1.0f;

        private YagaBusSystem.FrameEventCallback CreateAllGrids_cb;
        private YagaBusSystem.FrameEventCallback UpdateGridForObject_cb;

        protected override void OnStart()
        {
            // Holding the delegates in fields avoids converting the method groups to new delegates
            // on every OnUpdate call.
            CreateAllGrids_cb = CreateAllGrids;
            UpdateGridForObject_cb = UpdateGridForObject;

            base.OnStart();
        }

        protected override void OnUpdate()
        {
            Globals.Instance.Events.ProcessPersistentEvents(YagaEvents.LEVEL_GENERATION_COMPLETED, "PathFinderSystem", CreateAllGrids_cb);
            Globals.Instance.Events.ProcessPersistentEvents(YagaEvents.OBSTACLE_COLLIDER_BOUNDS, "PathFinderSystem", UpdateGridForObject_cb);
        }

        public void UpdateGridForObject(YagaEventArgs eventArgs)
        {
            var evt = eventArgs as ObstacleColliderBoundsEventArgs;
            UpdateGrid(evt);
        }

        private void CreateAllGrids(YagaEventArgs eventArgs)
        {	
            // Graphs from the previous level are removed first, so grids for a new level never add
            // to old ones.
            ClearAllGraphs();
            var evt = eventArgs as LevelGenerationCompletedEventArgs;

            foreach (var room in evt.SpawnedRooms)
            {
                var bounds = room.Room.GetRoomBounds(room.Position);
                // Bounds.Expand adds 5 to the total size, which is 2.5 on each side of the room.
                bounds.Expand((float) 5);

                CreateGraphGrid(bounds);
            }

            // A single Scan, run after all graphs are added, computes nodes and walkability for
            // every grid.
            AstarPath.active.Scan();
        }

        private void ClearAllGraphs() {
            var graphs = AstarPath.active.data.graphs;

            // This walks backwards over the array read before any removal.
            for (int i = graphs.Length - 1; i >= 0; i--){
                AstarPath.active.data.RemoveGraph(graphs[i]);
            }
        }

        /// <summary>
        /// Sets the grid shape for the chosen option. In the IsometricHexa case depth is derived
        /// from the already scaled width, so width 10 becomes 13 and depth becomes 16.
        /// </summary>
        private void ConfigureGridSettings(GridGraph gg, YagaGridOptions gridOptions)
		{
			switch (gridOptions)
			{
				case YagaGridOptions.OrthogonalQuad:
					gg.aspectRatio    =  1f;
					gg.isometricAngle =  0f;
					gg.rotation       = new Vector3(90f, 0f, 0f);
					gg.neighbours     =  NumNeighbours.Four;
					break;
				case YagaGridOptions.OrthogonalHexa:
					gg.aspectRatio    =  1.5f;
					gg.isometricAngle =  0f;
					gg.rotation       = new Vector3(90f, 0f, 0f);
					gg.neighbours     =  NumNeighbours.Six;
					break;
				case YagaGridOptions.IsometricHexa:
					gg.aspectRatio    =  1f;
					gg.width          = (int) (gg.width * 1.3);
					gg.depth          = (int) (gg.width * 1.3);
					gg.isometricAngle =  54.74f;
					gg.rotation       = new Vector3(45f, 270f, 270f);
					gg.neighbours     =  NumNeighbours.Six;
					break;
			}
		}

        private void CreateGraphGrid(Bounds bounds)
        {
            //auto generate the grid graph
            GridGraph gridGraph = AstarPath.active.data.AddGraph(typeof(GridGraph)) as GridGraph;
            gridGraph.nodeSize = this.NodeSize;
            gridGraph.width = (int)(bounds.size.x / this.NodeSize);
            // Depth comes from bounds.size.y because the rotation of (90, 0, 0) set below lays the
            // grid in the XY plane used by 2D scenes.
            gridGraph.depth = (int) (bounds.size.y / this.NodeSize);
            
            gridGraph.center = bounds.center;

            ConfigureGridSettings(gridGraph, YagaGridOptions.OrthogonalQuad);
			// With zero climb and slope and heightCheck off, walkability depends only on the
			// collision test.
			gridGraph.maxClimb = 0f;
			gridGraph.maxSlope =   0f;

			gridGraph.erodeIterations = 0;

            GraphCollision collision = new GraphCollision();
            // Each node tests a 2D circle, with a diameter of 1 in node units, against the layer
            // mask.
            collision.use2D = true;
            collision.collisionCheck = true;
            collision.type = ColliderType.Sphere;
            collision.diameter = 1f;
            collision.collisionOffset = 0f;

			List<string> layerNames = new List<string> { "Default", "EnvironmentBox", "EnvironmentGap", "Hitable_Environment" };
			foreach (var layer in layerNames)
			{
				// Each named layer's bit is ORed into the collision mask.
				collision.mask |= (1 << LayerMask.NameToLayer(layer));
			}
		    collision.heightCheck = false;
		    
            gridGraph.collision = collision;

            // SetDimensions applies width, depth and nodeSize together, so the graph's internal
            // size matches the values set above.
            gridGraph.SetDimensions(gridGraph.width, gridGraph.depth, gridGraph.nodeSize);
        }

        void UpdateGrid(ObstacleColliderBoundsEventArgs obstacleDestroyed)
        {
            Bounds b = obstacleDestroyed.ColliderBounds;
			// Adds 1000 to the z size, 500 each way, so the update area covers the grid whatever
			// its z position.
			b.Expand(Vector3.forward * 1000f);
            GraphUpdateObject guo = new GraphUpdateObject(b);

            // updatePhysics makes A* rerun the collision test for nodes inside the area, so
            // walkability follows the obstacle's current colliders.
            guo.updatePhysics = true; 

            AstarPath.active.UpdateGraphs(guo);
        }

    }
}
