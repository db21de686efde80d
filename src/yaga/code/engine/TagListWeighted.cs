using System;

namespace yaga.code.engine
{
    /// <summary>
    /// A tag list with a weight, for picking one list among several at random in proportion to
    /// the weights.
    /// </summary>
    [Serializable]
    public class TagListWeighted : TagList
    {
        public float Weight = 1f;
    }
}
