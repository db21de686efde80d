// Stand-in for the Pixel Crushers Dialogue System's Lua layer: the Variable table that DialogueLua reads and writes,
// and the plainest Lua that conversations need: conditions that compare Variable["name"] with numbers, strings,
// booleans or nil (== ~= < > <= >=, sums with + and -, joined by "and"), and user scripts of assignments
// Variable["name"] = value. Numbers are doubles, as in Lua; an unset variable is nil.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
    public static class DialogueLua
    {
        internal static readonly Dictionary<string, object> variables = new Dictionary<string, object>();

        public static void SetVariable(string variable, object value)
        {
            object luaValue = Lua.ToLua(value);
            if (luaValue == null) variables.Remove(variable);
            else variables[variable] = luaValue;
        }

        public static Lua.Result GetVariable(string variable) => new Lua.Result(variables.TryGetValue(variable, out object value) ? value : null);
    }

    public static class Lua
    {
        public struct Result
        {
            readonly object value;

            internal Result(object value) { this.value = value; }

            public int asInt => value is double d ? (int)d
                : value is string s && double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double parsed) ? (int)parsed : 0;
        }

        internal static object ToLua(object value) =>
            value == null || value is bool || value is string ? value : Convert.ToDouble(value, CultureInfo.InvariantCulture);

        internal static string ToText(object value) =>
            value == null ? "" : value is bool b ? (b ? "true" : "false") : value is double d ? d.ToString(CultureInfo.InvariantCulture) : (string)value;

        /// <summary>True when the condition is empty or holds; a condition that Lua cannot run is logged and false.</summary>
        internal static bool IsTrue(string condition)
        {
            if (string.IsNullOrWhiteSpace(condition)) return true;
            try
            {
                var parser = new Parser(condition);
                object result = parser.Expression();
                parser.ExpectEnd();
                return result != null && !(result is bool b && !b);
            }
            catch (InvalidDataException e)
            {
                Debug.LogError(e.Message);
                return false;
            }
        }

        /// <summary>Runs a script of assignments Variable["name"] = expression, separated by ";" or white space; an error is logged and stops it.</summary>
        internal static void Run(string script)
        {
            if (string.IsNullOrWhiteSpace(script)) return;
            try
            {
                var parser = new Parser(script);
                while (!parser.AtEnd)
                {
                    if (parser.Accept(";")) continue;
                    string name = parser.VariableName();
                    parser.Expect("=");
                    DialogueLua.SetVariable(name, parser.Expression());
                }
            }
            catch (InvalidDataException e)
            {
                Debug.LogError(e.Message);
            }
        }

        /// <summary>
        /// Reads only a small subset of Lua: decimal numbers without exponents, quoted strings,
        /// true, false, nil, Variable["name"], a leading minus, binary + and -, the six comparisons
        /// and "and". Anything else raises an error here and is logged by IsTrue or Run. That
        /// includes or, not, *, /, parentheses, function calls, Variable.name and other tables. The
        /// Dialogue System itself runs real Lua, where all of these work.
        /// </summary>
        sealed class Parser
        {
            static readonly Regex token = new Regex(@"\G\s*(""(?:[^""\\]|\\.)*""|'(?:[^'\\]|\\.)*'|\d+(?:\.\d+)?|[A-Za-z_][A-Za-z0-9_]*|==|~=|<=|>=|[<>=\[\];+-])");
            readonly string source;
            readonly List<string> tokens = new List<string>();
            int next;

            internal Parser(string source)
            {
                this.source = source;
                int at = 0;
                for (Match m = token.Match(source); m.Success; m = token.Match(source, at))
                {
                    tokens.Add(m.Groups[1].Value);
                    at = m.Index + m.Length;
                }
                if (source.Substring(at).Trim().Length > 0) throw Error("cannot read " + source.Substring(at).Trim());
            }

            internal bool AtEnd => next >= tokens.Count;

            string Peek => AtEnd ? null : tokens[next];

            Exception Error(string what) => new InvalidDataException("Dialogue System: Lua \"" + source + "\": " + what);

            internal bool Accept(string t)
            {
                if (Peek != t) return false;
                next++;
                return true;
            }

            internal void Expect(string t)
            {
                if (!Accept(t)) throw Error("expected " + t + " at " + (Peek ?? "the end"));
            }

            internal void ExpectEnd()
            {
                if (!AtEnd) throw Error("unexpected " + Peek);
            }

            internal string VariableName()
            {
                Expect("Variable");
                Expect("[");
                string name = Peek;
                if (name == null || !(name.StartsWith("\"") || name.StartsWith("'"))) throw Error("expected a quoted variable name");
                next++;
                Expect("]");
                return Unquote(name);
            }

            static string Unquote(string literal) => Regex.Unescape(literal.Substring(1, literal.Length - 2));

            internal object Expression()
            {
                object left = Comparison();
                while (Accept("and"))
                {
                    object right = Comparison();
                    left = left == null || (left is bool b && !b) ? left : right;
                }
                return left;
            }

            object Comparison()
            {
                object left = Sum();
                string op = Peek;
                if (op != "==" && op != "~=" && op != "<" && op != ">" && op != "<=" && op != ">=") return left;
                next++;
                object right = Sum();
                if (op == "==") return Equals(left, right);
                if (op == "~=") return !Equals(left, right);
                int order;
                if (left is double a && right is double b) order = a.CompareTo(b);
                else if (left is string s && right is string t) order = string.CompareOrdinal(s, t);
                else throw Error("cannot compare " + (left == null ? "nil" : Lua.ToText(left)) + " with " + (right == null ? "nil" : Lua.ToText(right)));
                return op == "<" ? order < 0 : op == ">" ? order > 0 : op == "<=" ? order <= 0 : order >= 0;
            }

            object Sum()
            {
                object left = Term();
                while (Peek == "+" || Peek == "-")
                {
                    bool add = tokens[next++] == "+";
                    object right = Term();
                    if (!(left is double a) || !(right is double b)) throw Error("arithmetic on a value that is not a number");
                    left = add ? a + b : a - b;
                }
                return left;
            }

            object Term()
            {
                string t = Peek ?? throw Error("expected a value at the end");
                if (t == "Variable")
                {
                    string name = VariableName();
                    return DialogueLua.variables.TryGetValue(name, out object value) ? value : null;
                }
                next++;
                if (t == "-")
                {
                    if (!(Term() is double d)) throw Error("minus before a value that is not a number");
                    return -d;
                }
                if (t == "true") return true;
                if (t == "false") return false;
                if (t == "nil") return null;
                if (t.StartsWith("\"") || t.StartsWith("'")) return Unquote(t);
                if (char.IsDigit(t[0])) return double.Parse(t, CultureInfo.InvariantCulture);
                throw Error("unexpected " + t);
            }
        }
    }

    public static class DialogueDebug
    {
        public enum DebugLevel { None, Error, Warning, Info }

        public static DebugLevel level = DebugLevel.Warning;

        public static bool logInfo => level >= DebugLevel.Info;
        internal static bool logWarnings => level >= DebugLevel.Warning;
    }
}
