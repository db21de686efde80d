// Stand-in for A* Pathfinding Project's Seeker and Path: a path is searched at once on the graphs of
// AstarPath.active (see AstarPath.cs) between the walkable nodes nearest to its ends, its first and
// last points moved onto the ends as the default start-end modifier does, and handed to the callback.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Pathfinding
{
    public delegate void OnPathDelegate(Path p);

    public class Path
    {
        public List<Vector3> vectorPath = new List<Vector3>();
        public bool error;
    }

    public class Seeker : MonoBehaviour
    {
        public OnPathDelegate pathCallback;

        public bool IsDone() => true;

        public Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback = null)
        {
            var path = new Path();
            var grids = AstarPath.active == null ? new List<GridGraph>() : AstarPath.active.data.graphs.OfType<GridGraph>().ToList();
            if (grids.Count == 0)
            {
                path.vectorPath.Add(start);
                path.vectorPath.Add(end);
            }
            else
            {
                var (startGraph, startNode) = Nearest(grids, start);
                var (endGraph, endNode) = Nearest(grids, end);
                List<int> nodes = startGraph != null && startGraph == endGraph ? startGraph.Search(startNode, endNode) : null;
                if (nodes == null) path.error = true;
                else
                {
                    path.vectorPath.AddRange(nodes.Select(startGraph.NodePosition));
                    path.vectorPath[0] = startGraph.ClosestOnNode(startNode, start);
                    path.vectorPath[path.vectorPath.Count - 1] = startGraph.ClosestOnNode(endNode, end);
                }
            }
            (callback ?? pathCallback)?.Invoke(path);
            return path;
        }

        static (GridGraph graph, int node) Nearest(List<GridGraph> grids, Vector3 point)
        {
            GridGraph bestGraph = null;
            int bestNode = -1;
            float bestDistance = float.MaxValue;
            foreach (GridGraph graph in grids)
            {
                int node = graph.Nearest(point);
                if (node < 0) continue;
                float d = ((Vector2)(graph.NodePosition(node) - point)).sqrMagnitude;
                if (d < bestDistance)
                {
                    bestDistance = d;
                    bestGraph = graph;
                    bestNode = node;
                }
            }
            return (bestGraph, bestNode);
        }
    }

    /// <summary>Named only in a using alias.</summary>
    public class GraphUpdateScene : MonoBehaviour { }
}
