// Stand-in for A* Pathfinding Project (Pathfinding): grid graphs in the 2D plane (x, y), whose nodes are
// walkable when no solid collider of the collision mask overlaps a circle of the collision diameter at the
// node (Physics2D); paths searched with A* over the walkable nodes. Graph updates are applied at the
// AstarPath object's next Update; with no graph, a path is the straight line.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Pathfinding
{
    public enum NumNeighbours { Four, Six }

    public enum ColliderType { Sphere }

    public class AstarPath : MonoBehaviour
    {
        public static AstarPath active;

        readonly List<GraphUpdateObject> queuedUpdates = new List<GraphUpdateObject>();

        public AstarData data { get; } = new AstarData();

        void Awake() => active = this;

        void OnDestroy()
        {
            if (active == this) active = null;
        }

        public void Scan()
        {
            foreach (NavGraph graph in data.graphs) graph.Scan();
        }

        /// <summary>Queued, applied at the next Update as the library applies its updates.</summary>
        public void UpdateGraphs(GraphUpdateObject ob) => queuedUpdates.Add(ob);

        void Update()
        {
            GraphUpdateObject[] due = queuedUpdates.ToArray();
            queuedUpdates.Clear();
            foreach (GraphUpdateObject ob in due)
                foreach (NavGraph graph in data.graphs) graph.Update(ob);
        }
    }

    public class AstarData
    {
        public NavGraph[] graphs = new NavGraph[0];

        public NavGraph AddGraph(Type type)
        {
            var graph = (NavGraph)Activator.CreateInstance(type);
            graphs = graphs.Append(graph).ToArray();
            return graph;
        }

        public bool RemoveGraph(NavGraph graph)
        {
            if (!graphs.Contains(graph)) return false;
            graphs = graphs.Where(g => g != graph).ToArray();
            return true;
        }
    }

    public abstract class NavGraph
    {
        internal abstract void Scan();
        internal abstract void Update(GraphUpdateObject ob);
    }

    public class GraphUpdateObject
    {
        public Bounds bounds;
        public bool updatePhysics = true;

        public GraphUpdateObject(Bounds b) { bounds = b; }
    }

    public class GraphCollision
    {
        public bool use2D;
        public bool collisionCheck = true;
        public ColliderType type;
        public float diameter = 1f;
        public float collisionOffset;
        public LayerMask mask;
        public bool heightCheck = true;

        /// <summary>Walkable unless a solid collider of the mask overlaps the circle (a trigger is no obstacle); the diameter is in nodes.</summary>
        internal bool Walkable(Vector3 position, float nodeSize) =>
            !collisionCheck || Physics2D.OverlapCircleAll(position, diameter * nodeSize * 0.5f, mask).All(c => c.isTrigger);
    }

    /// <summary>A grid of width × depth nodes, nodeSize apart (times aspectRatio across), centred on center in the x, y plane.</summary>
    public class GridGraph : NavGraph
    {
        public Vector3 center;
        public int width;
        public int depth;
        public float nodeSize = 1f;
        public float aspectRatio = 1f;
        public float isometricAngle;
        public Vector3 rotation;
        public NumNeighbours neighbours = NumNeighbours.Four;
        public float maxClimb;
        public float maxSlope;
        public int erodeIterations;
        public GraphCollision collision = new GraphCollision();

        bool[] walkable = new bool[0];

        static readonly (int x, int z)[] fourOffsets = { (1, 0), (-1, 0), (0, 1), (0, -1) };
        static readonly (int x, int z)[] sixOffsets = { (1, 0), (-1, 0), (0, 1), (0, -1), (1, 1), (-1, -1) };

        public void SetDimensions(int width, int depth, float nodeSize)
        {
            this.width = width;
            this.depth = depth;
            this.nodeSize = nodeSize;
        }

        float CellWidth => nodeSize * aspectRatio;

        internal Vector3 NodePosition(int index) =>
            new Vector3(center.x + (index % width + 0.5f - width * 0.5f) * CellWidth, center.y + (index / width + 0.5f - depth * 0.5f) * nodeSize, center.z);

        internal override void Scan()
        {
            walkable = new bool[width * depth];
            for (int i = 0; i < walkable.Length; i++) walkable[i] = collision.Walkable(NodePosition(i), nodeSize);
        }

        internal override void Update(GraphUpdateObject ob)
        {
            if (!ob.updatePhysics) return;
            for (int i = 0; i < walkable.Length; i++)
            {
                Vector3 p = NodePosition(i);
                if (p.x >= ob.bounds.min.x && p.x <= ob.bounds.max.x && p.y >= ob.bounds.min.y && p.y <= ob.bounds.max.y)
                    walkable[i] = collision.Walkable(p, nodeSize);
            }
        }

        /// <summary>The walkable node nearest to the point, -1 when there is none.</summary>
        internal int Nearest(Vector3 point)
        {
            int best = -1;
            float bestDistance = float.MaxValue;
            for (int i = 0; i < walkable.Length; i++)
            {
                if (!walkable[i]) continue;
                float d = ((Vector2)(NodePosition(i) - point)).sqrMagnitude;
                if (d < bestDistance)
                {
                    bestDistance = d;
                    best = i;
                }
            }
            return best;
        }

        /// <summary>The point of the node's cell closest to the given point.</summary>
        internal Vector3 ClosestOnNode(int index, Vector3 point)
        {
            Vector3 n = NodePosition(index);
            return new Vector3(Mathf.Clamp(point.x, n.x - CellWidth * 0.5f, n.x + CellWidth * 0.5f), Mathf.Clamp(point.y, n.y - nodeSize * 0.5f, n.y + nodeSize * 0.5f), point.z);
        }

        /// <summary>A* from node to node; the nodes of the path in order, or null when the goal cannot be reached.</summary>
        internal List<int> Search(int start, int goal)
        {
            var cost = new Dictionary<int, float> { [start] = 0f };
            var from = new Dictionary<int, int>();
            var open = new SortedSet<(float f, int node)> { (Distance(start, goal), start) };
            var closed = new HashSet<int>();
            while (open.Count > 0)
            {
                int node = open.Min.node;
                open.Remove(open.Min);
                if (node == goal)
                {
                    var path = new List<int> { goal };
                    while (from.TryGetValue(path[0], out int previous)) path.Insert(0, previous);
                    return path;
                }
                if (!closed.Add(node)) continue;
                foreach (var (dx, dz) in neighbours == NumNeighbours.Six ? sixOffsets : fourOffsets)
                {
                    int x = node % width + dx, z = node / width + dz;
                    if (x < 0 || z < 0 || x >= width || z >= depth) continue;
                    int next = z * width + x;
                    if (!walkable[next] || closed.Contains(next)) continue;
                    float g = cost[node] + Distance(node, next);
                    if (cost.TryGetValue(next, out float known) && known <= g) continue;
                    if (cost.ContainsKey(next)) open.Remove((known + Distance(next, goal), next));
                    cost[next] = g;
                    from[next] = node;
                    open.Add((g + Distance(next, goal), next));
                }
            }
            return null;
        }

        float Distance(int a, int b) => Vector2.Distance(NodePosition(a), NodePosition(b));
    }
}
