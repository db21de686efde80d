// Stand-in for NodeCanvas's blackboard (NodeCanvas.Framework): a component holding typed variables by name, and
// BBParameter<T>, a task's parameter that reads and writes a blackboard variable by name or holds its own value.
// In data/ a Blackboard lists its variables, for example
//   { "$type": "Blackboard", "variables": [ { "$type": "NodeCanvas.Framework.Variable`1[[UnityEngine.LayerMask, Stubs]]",
//     "_name": "target_layer", "_value": { "m_Mask": 256 } } ] }
// (a type argument from outside Stubs names its assembly: "Variable`1[[System.Single, mscorlib]]", "[[...Entity, Game]]"),
// and a task's parameter is { "_name": "target" } (bound to that variable) or { "_value": 2.5 } (its own value).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace NodeCanvas.Framework
{
    /// <summary>The parameter is always bound to a blackboard variable. Declared here: two of the game's files use it
    /// with no ParadoxNotion.Design using.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class BlackboardOnlyAttribute : Attribute { }

    public interface IBlackboard
    {
        T GetValue<T>(string varName);
    }

    public class Blackboard : MonoBehaviour, IBlackboard
    {
        [SerializeField] List<Variable> variables = new List<Variable>();

        /// <summary>The variable's value as T; default when no variable has that name.</summary>
        public T GetValue<T>(string varName)
        {
            Variable variable = GetVariable(varName, null);
            return variable == null ? default : (T)Values.Convert(variable.value, typeof(T));
        }

        /// <summary>Sets the variable's value; a name that no variable has adds a variable of the value's type.</summary>
        public void SetValue(string varName, object value)
        {
            Variable variable = GetVariable(varName, null);
            if (variable == null)
            {
                if (value == null) return;
                variable = (Variable)Activator.CreateInstance(typeof(Variable<>).MakeGenericType(value.GetType()));
                variable._name = varName;
                variables.Add(variable);
            }
            variable.value = value;
        }

        /// <summary>The variable of that name whose type is ofType (any type when null).</summary>
        public Variable GetVariable(string varName, Type ofType) =>
            variables.FirstOrDefault(v => v._name == varName && (ofType == null || ofType.IsAssignableFrom(v.varType)));

        public Variable<T> GetVariable<T>(string varName) => GetVariable(varName, typeof(T)) as Variable<T>;
    }

    /// <summary>A named blackboard value; Variable&lt;T&gt; holds it.</summary>
    [Serializable]
    public class Variable
    {
        [SerializeField] internal string _name;

        public object value { get => objectValue; set => objectValue = value; }

        internal virtual object objectValue { get => null; set { } }
        internal virtual Type varType => typeof(object);
    }

    [Serializable]
    public class Variable<T> : Variable
    {
        [SerializeField] T _value;

        public new T value { get => _value; set => _value = value; }

        internal override object objectValue { get => _value; set => _value = (T)Values.Convert(value, typeof(T)); }
        internal override Type varType => typeof(T);
    }

    /// <summary>A task's parameter: bound to a blackboard variable by name, or holding its own value.</summary>
    [Serializable]
    public class BBParameter
    {
        [SerializeField] internal string _name;
        internal Blackboard bb;

        /// <summary>The name of the bound variable (null or empty when the parameter holds its own value).</summary>
        public string name => _name;

        /// <summary>Bound to a name that the blackboard holds no variable of.</summary>
        public bool isNone => useBlackboard && (bb == null || bb.GetVariable(_name, null) == null);

        public bool isNull
        {
            get
            {
                object v = objectValue;
                return v == null || v.Equals(null);
            }
        }

        internal bool useBlackboard => !string.IsNullOrEmpty(_name);
        internal virtual object objectValue => null;

        public override string ToString() => isNone ? "None" : useBlackboard ? "$" + _name : isNull ? "null" : objectValue.ToString();
    }

    [Serializable]
    public class BBParameter<T> : BBParameter
    {
        [SerializeField] T _value;

        public BBParameter() { }

        public BBParameter(T value) { _value = value; }

        public T value
        {
            get => !useBlackboard ? _value : bb.GetValue<T>(_name);
            set
            {
                if (!useBlackboard) _value = value;
                else bb.SetValue(_name, value);
            }
        }

        internal override object objectValue => value;

        public static implicit operator BBParameter<T>(T value) => new BBParameter<T>(value);
    }

    static class Values
    {
        /// <summary>A blackboard value as the type that reads it: GameObject and its components, Vector2 and Vector3, numbers.</summary>
        internal static object Convert(object value, Type type)
        {
            if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(value)) return value;
            if (value is Object o && !o) return null;
            if (type == typeof(GameObject) && value is Component c) return c.gameObject;
            if (typeof(Component).IsAssignableFrom(type) && value is GameObject g) return g.GetComponent(type);
            if (typeof(Component).IsAssignableFrom(type) && value is Component other) return other.GetComponent(type);
            if (type == typeof(Vector3) && value is Vector2 v2) return (Vector3)v2;
            if (type == typeof(Vector2) && value is Vector3 v3) return (Vector2)v3;
            return System.Convert.ChangeType(value, type);
        }
    }
}
