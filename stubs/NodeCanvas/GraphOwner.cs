// Stand-in for NodeCanvas's graphs and their owners (NodeCanvas.Framework): a graph is an asset in data/ (the owner's
// "graph" field names its path); while the owner is enabled it runs its own copy of the graph, bound to its GameObject
// and to the Blackboard beside it, one update a frame. Disabling the owner stops the graph; enabling it again starts
// the graph from its root.
using UnityEngine;

namespace NodeCanvas.Framework
{
    public abstract class Graph : ScriptableObject
    {
        /// <summary>A copy of the asset for one owner.</summary>
        internal abstract Graph Instance();

        internal abstract void Bind(GraphOwner owner, Blackboard blackboard);

        /// <summary>Stops what runs: the next update starts from the beginning.</summary>
        internal abstract void Reset();

        /// <summary>One update; false once the graph has finished for good.</summary>
        internal abstract bool Step();
    }

    [RequireComponent(typeof(Blackboard))]
    public abstract class GraphOwner : MonoBehaviour
    {
        public Graph graph;

        Graph instance, instanceOf;
        bool running;

        void OnEnable()
        {
            if (graph == null) return;
            if (instance == null || instanceOf != graph)
            {
                instance = graph.Instance();
                instanceOf = graph;
                instance.Bind(this, GetComponent<Blackboard>());
            }
            running = true;
        }

        void OnDisable()
        {
            if (instance != null) instance.Reset();
            running = false;
        }

        void Update()
        {
            if (running) running = instance.Step();
        }
    }

    public abstract class GraphOwner<T> : GraphOwner where T : Graph
    {
        /// <summary>The graph asset; a new one runs from the next time the owner is enabled.</summary>
        public T behaviour { get => graph as T; set => graph = value; }
    }
}
