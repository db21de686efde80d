// Stand-in for NodeCanvas's behaviour trees (NodeCanvas.BehaviourTrees): a tree asset holding its root node, the plain
// nodes (Sequencer, Selector, Repeater, Inverter, and the nodes that run an action or a condition task) and the
// owner component. Each update ticks the root; a node that was not running starts afresh. A tree whose root has
// finished starts again at the next update when "repeat" is set, else it stays idle until its owner is enabled again.
// In data/ a tree is
//   { "$type": "BehaviourTree", "repeat": true, "root": { "$type": "Selector", "children": [
//       { "$type": "ConditionNode", "condition": { "$type": "TaskClass", "Param": { "_name": "var" } } },
//       { "$type": "ActionNode", "action": { "$type": "TaskClass", "Param": { "_value": 2 } } } ] } }
using System;
using System.Collections.Generic;
using System.Linq;
using NodeCanvas.Framework;

namespace NodeCanvas.BehaviourTrees
{
    public class BehaviourTree : Graph
    {
        public BTNode root;
        public bool repeat = true;

        internal override Graph Instance()
        {
            var copy = CreateInstance<BehaviourTree>();
            copy.name = name;
            copy.repeat = repeat;
            copy.root = root.Copy();
            return copy;
        }

        internal override void Bind(GraphOwner owner, Blackboard blackboard) => root.Bind(owner, blackboard);

        internal override void Reset() => root.Reset();

        internal override bool Step() => root.Tick() == Status.Running || repeat;
    }

    public class BehaviourTreeOwner : GraphOwner<BehaviourTree> { }

    /// <summary>A node of a tree; the plain node fails.</summary>
    [Serializable]
    public class BTNode
    {
        internal Status status = Status.Resting;

        internal Status Tick()
        {
            if (status != Status.Running) Reset();
            return status = OnExecute();
        }

        internal virtual Status OnExecute() => Status.Failure;

        internal virtual void Reset() => status = Status.Resting;

        internal virtual BTNode Copy() => (BTNode)MemberwiseClone();

        internal virtual void Bind(GraphOwner owner, Blackboard blackboard) { }
    }

    [Serializable]
    public class BTComposite : BTNode
    {
        public List<BTNode> children = new List<BTNode>();
        internal int current;

        internal override void Reset()
        {
            base.Reset();
            current = 0;
            foreach (BTNode child in children) child.Reset();
        }

        internal override BTNode Copy()
        {
            var copy = (BTComposite)base.Copy();
            copy.children = children.Select(c => c.Copy()).ToList();
            return copy;
        }

        internal override void Bind(GraphOwner owner, Blackboard blackboard)
        {
            foreach (BTNode child in children) child.Bind(owner, blackboard);
        }

        /// <summary>Ticks the children in order from the running one; ends on the first that gives stopOn.</summary>
        internal Status Run(Status stopOn)
        {
            for (; current < children.Count; current++)
            {
                Status s = children[current].Tick();
                if (s == Status.Running || s == stopOn) return s;
            }
            return stopOn == Status.Failure ? Status.Success : Status.Failure;
        }
    }

    /// <summary>Runs its children in order until one fails.</summary>
    [Serializable]
    public class Sequencer : BTComposite
    {
        internal override Status OnExecute() => Run(Status.Failure);
    }

    /// <summary>Runs its children in order until one succeeds.</summary>
    [Serializable]
    public class Selector : BTComposite
    {
        internal override Status OnExecute() => Run(Status.Success);
    }

    [Serializable]
    public class BTDecorator : BTNode
    {
        public BTNode child;

        internal override void Reset()
        {
            base.Reset();
            child.Reset();
        }

        internal override BTNode Copy()
        {
            var copy = (BTDecorator)base.Copy();
            copy.child = child.Copy();
            return copy;
        }

        internal override void Bind(GraphOwner owner, Blackboard blackboard) => child.Bind(owner, blackboard);
    }

    /// <summary>Runs its child again each time it ends (one run a tick): a number of times, until it gives a status, or forever.</summary>
    [Serializable]
    public class Repeater : BTDecorator
    {
        public enum RepeatType { RepeatTimes, RepeatUntil, RepeatForever }

        public RepeatType repeatType = RepeatType.RepeatForever;
        public int repeatTimes = 1;
        public Status repeatUntilStatus = Status.Success;
        int done;

        internal override Status OnExecute()
        {
            Status s = child.Tick();
            if (s == Status.Running) return s;
            done++;
            if (repeatType == RepeatType.RepeatTimes && done >= repeatTimes) return s;
            if (repeatType == RepeatType.RepeatUntil && s == repeatUntilStatus) return s;
            return Status.Running;
        }

        internal override void Reset()
        {
            base.Reset();
            done = 0;
        }
    }

    /// <summary>Turns its child's success into failure and failure into success.</summary>
    [Serializable]
    public class Inverter : BTDecorator
    {
        internal override Status OnExecute()
        {
            Status s = child.Tick();
            return s == Status.Success ? Status.Failure : s == Status.Failure ? Status.Success : s;
        }
    }

    /// <summary>Runs an action task: running while it runs, then its result.</summary>
    [Serializable]
    public class ActionNode : BTNode
    {
        public ActionTask action;

        internal override Status OnExecute() => action.Execute();

        internal override void Reset()
        {
            base.Reset();
            action.Stop();
        }

        internal override BTNode Copy()
        {
            var copy = (ActionNode)base.Copy();
            copy.action = (ActionTask)action.Copy();
            return copy;
        }

        internal override void Bind(GraphOwner owner, Blackboard blackboard) => action.Bind(owner, blackboard);
    }

    /// <summary>Checks a condition task: success when it holds, else failure.</summary>
    [Serializable]
    public class ConditionNode : BTNode
    {
        public ConditionTask condition;

        internal override Status OnExecute() => condition.Check() ? Status.Success : Status.Failure;

        internal override BTNode Copy()
        {
            var copy = (ConditionNode)base.Copy();
            copy.condition = (ConditionTask)condition.Copy();
            return copy;
        }

        internal override void Bind(GraphOwner owner, Blackboard blackboard) => condition.Bind(owner, blackboard);
    }
}
