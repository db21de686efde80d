// Stand-in for ParadoxNotion (the library under NodeCanvas): the editor attributes that the game's tasks carry
// (markers with their arguments) and the value comparison that its conditions use.
using System;

namespace ParadoxNotion.Design
{
    [AttributeUsage(AttributeTargets.Class)]
    public class CategoryAttribute : Attribute
    {
        public readonly string category;
        public CategoryAttribute(string category) { this.category = category; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class NameAttribute : Attribute
    {
        public readonly string name;
        public readonly int priority;
        public NameAttribute(string name, int priority = 0) { this.name = name; this.priority = priority; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class DescriptionAttribute : Attribute
    {
        public readonly string description;
        public DescriptionAttribute(string description) { this.description = description; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class IconAttribute : Attribute
    {
        public readonly string iconName;
        public IconAttribute(string iconName) { this.iconName = iconName; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RequiredFieldAttribute : Attribute { }

    /// <summary>The type is left out of the editor's lists (a base class).</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class DoNotListAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class PopupFieldAttribute : Attribute
    {
        public readonly object[] options;
        public PopupFieldAttribute(params object[] options) { this.options = options; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SliderFieldAttribute : Attribute
    {
        public readonly float min, max;
        public SliderFieldAttribute(float min, float max) { this.min = min; this.max = max; }
    }
}

namespace ParadoxNotion
{
    public enum CompareMethod { EqualTo, GreaterThan, LessThan, GreaterOrEqualTo, LessOrEqualTo }

    public static class OperationTools
    {
        /// <summary>Compares a with b; floatingPoint is the tolerance of the equality parts.</summary>
        public static bool Compare(float a, float b, CompareMethod cm, float floatingPoint)
        {
            switch (cm)
            {
                case CompareMethod.EqualTo: return Math.Abs(a - b) <= floatingPoint;
                case CompareMethod.GreaterThan: return a > b;
                case CompareMethod.LessThan: return a < b;
                case CompareMethod.GreaterOrEqualTo: return a >= b - floatingPoint;
                default: return a <= b + floatingPoint;
            }
        }

        public static string GetCompareString(CompareMethod cm)
        {
            switch (cm)
            {
                case CompareMethod.EqualTo: return " == ";
                case CompareMethod.GreaterThan: return " > ";
                case CompareMethod.LessThan: return " < ";
                case CompareMethod.GreaterOrEqualTo: return " >= ";
                default: return " <= ";
            }
        }
    }
}
