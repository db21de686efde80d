// Stand-in for NodeCanvas's tasks (NodeCanvas.Framework): the action and condition tasks that a graph's nodes run
// on their owner's GameObject. An action runs OnExecute when it starts and OnUpdate each tick while it runs (also on
// the tick it started) until EndAction; a condition answers OnCheck, or the value that YieldReturn gave in the last
// frame. OnInit runs once, at the task's first use; a string that it returns is an error and the task then fails.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace NodeCanvas.Framework
{
    public enum Status { Failure = 0, Success = 1, Running = 2, Resting = 3 }

    [Serializable]
    public class Task
    {
        internal GraphOwner owner;
        Component agentComponent;
        Blackboard bb;
        bool initialised;
        string initError;

        public Task()
        {
            // A parameter that the data leaves out still exists, holding its default value.
            foreach (FieldInfo f in Parameters(GetType()))
                if (f.GetValue(this) == null) f.SetValue(this, Activator.CreateInstance(f.FieldType));
        }

        /// <summary>The component that the task acts on: the owner, or the owner's component of the task's type.</summary>
        public Component agent => agentComponent;

        public IBlackboard blackboard => bb;

        protected virtual string info => GetType().Name;

        internal virtual Type agentType => null;

        protected virtual string OnInit() => null;

        public virtual void OnDrawGizmosSelected() { }

        public Coroutine StartCoroutine(IEnumerator routine) => owner.StartCoroutine(routine);

        static IEnumerable<FieldInfo> Parameters(Type type) => Serialized.Fields(type).Where(f => typeof(BBParameter).IsAssignableFrom(f.FieldType));

        /// <summary>A fresh copy with the same serialised fields, for one owner.</summary>
        internal Task Copy()
        {
            var copy = (Task)Serialized.New(GetType());
            Cloner.CopyFields(this, copy, new Dictionary<object, object>());
            return copy;
        }

        internal void Bind(GraphOwner graphOwner, Blackboard blackboardComponent)
        {
            owner = graphOwner;
            bb = blackboardComponent;
            foreach (FieldInfo f in Parameters(GetType())) ((BBParameter)f.GetValue(this)).bb = bb;
        }

        /// <summary>On first use finds the agent and runs OnInit; false when the task cannot run.</summary>
        internal bool Ready()
        {
            if (!initialised)
            {
                initialised = true;
                agentComponent = agentType == null ? owner : owner.GetComponent(agentType);
                initError = agentComponent == null ? "no " + agentType.Name + " on " + owner.name : OnInit();
                if (initError != null) Debug.LogError("Task " + info + " (" + owner.name + "): " + initError);
            }
            return initError == null;
        }
    }

    [Serializable]
    public class ActionTask : Task
    {
        Status status = Status.Resting;
        float startTime;

        /// <summary>Seconds since the action started.</summary>
        public float elapsedTime => status == Status.Running ? Time.time - startTime : 0f;

        protected virtual void OnExecute() { }

        protected virtual void OnUpdate() { }

        public void EndAction() => EndAction(true);

        /// <summary>Ends the running action with success or failure; ignored when it is not running.</summary>
        public void EndAction(bool success)
        {
            if (status == Status.Running) status = success ? Status.Success : Status.Failure;
        }

        /// <summary>One tick: starts the action or updates it; gives its result once it has ended.</summary>
        internal Status Execute()
        {
            if (!Ready()) return Status.Failure;
            if (status == Status.Resting)
            {
                status = Status.Running;
                startTime = Time.time;
                OnExecute();
            }
            if (status == Status.Running)
            {
                OnUpdate();
                if (status == Status.Running) return Status.Running;
            }
            Status result = status;
            status = Status.Resting;
            return result;
        }

        /// <summary>Interrupts the action: it starts anew when next executed.</summary>
        internal void Stop() => status = Status.Resting;
    }

    [Serializable]
    public class ActionTask<T> : ActionTask where T : class
    {
        public new T agent => base.agent as T;

        internal override Type agentType => typeof(T);
    }

    [Serializable]
    public class ConditionTask : Task
    {
        bool? yielded;
        int yieldFrame;

        protected virtual bool OnCheck() => true;

        /// <summary>The next check, in this frame or the next, answers value.</summary>
        public void YieldReturn(bool value)
        {
            yielded = value;
            yieldFrame = Time.frameCount;
        }

        internal bool Check()
        {
            if (!Ready()) return false;
            if (yielded != null)
            {
                bool value = yielded.Value;
                yielded = null;
                if (Time.frameCount <= yieldFrame + 1) return value;
            }
            return OnCheck();
        }
    }

    [Serializable]
    public class ConditionTask<T> : ConditionTask where T : class
    {
        public new T agent => base.agent as T;

        internal override Type agentType => typeof(T);
    }
}
