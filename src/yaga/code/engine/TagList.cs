using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace yaga.code.engine
{
    /// <summary>
    /// A set of lowercase gameplay tags, kept in the order they were added.
    /// </summary>
    [Serializable]
    public class TagList : IEnumerable<string>
    {
        public List<string> Tags = new List<string>();

        public TagList()
        {
        }

        public TagList(string[] tags)
        {
            Tags.AddRange(tags);
        }

        public TagList(string tag)
        {
            Tags.Add(tag);
        }

        public int Count => Tags.Count;

        public bool HasTag(string tag) => Tags.Contains(tag);

        public bool HasAny(TagList other) => other.Tags.Any(HasTag);

        public bool HasAll(TagList other) => other.Tags.All(HasTag);

        public bool HasAll(List<string> tags) => tags.All(HasTag);

        /// <summary>
        /// True when every required tag is here and none of the excluded ones; excluded may be null.
        /// </summary>
        public bool HasAndExcludes(TagList required, TagList excluded) => HasAll(required) && (excluded == null || !HasAny(excluded));

        public TagList Union(TagList other) => new TagList(Tags.Union(other.Tags).ToArray());

        public void Add(string tag) => Tags.Add(tag);

        public void Remove(string tag) => Tags.Remove(tag);

        public IEnumerator<string> GetEnumerator() => Tags.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public override string ToString() => string.Join(", ", Tags);
    }
}
